/*
 * Holds one remote protocol entry for the workbench: the protocol string, a set of fields, any
 * error text recorded when exporting at startup, and a flag for exporting at startup. The protocol
 * is shown as an MdValue that turns red while an error is held, and both the field list and
 * property saving go through the MdStructSet.
 */
using System;

namespace com.valvirel.core.jdo.tools.workbench.model
{

    /// <summary> Remote protocol declared in metadata.
    ///
    /// </summary>
    public class MdRemoteProtocol
    {
        /// <summary>
        /// getFieldList and saveProps both read through fields, so it must be set before either is
        /// called.
        /// </summary>
        private MdProject project;
        private System.String protocol; // protocol string
        private MdStructSet fields;
        private System.String error; // error from export when starting
        private bool exportOnStartup;

        /// <summary> Initialize us from props.
        ///
        /// </summary>
        /// <throws>  Exception If there is a problem. </throws>
        private void init(java.util.Properties props)
        {
        }

        public virtual System.String getProtocolStr()
        {
            return protocol;
        }

        public virtual MdValue getProtocol()
        {
            MdValue v = new MdValue(protocol);
            // Any non-null error text marks the value red; the text itself is not added.
            if (error != null)
            {
                v.setColor(java.awt.Color.red);
            }
            return v;
        }

        public virtual java.util.List getFieldList()
        {
            return fields.getFieldList();
        }

        public virtual System.String getError()
        {
            return error;
        }

        public virtual bool isExportOnStartup()
        {
            return exportOnStartup;
        }

        public virtual void setExportOnStartup(bool exportOnStartup)
        {
            this.exportOnStartup = exportOnStartup;
        }

        /// <summary> Save props.
        ///
        /// </summary>
        public virtual void  saveProps(PropertySaver pr)
        {
            fields.saveProps(pr);
        }

        /// <summary>
        /// base.MemberwiseClone makes a shallow copy, so the copy shares the field set with the
        /// original.
        /// </summary>
        public virtual System.Object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        public override System.String ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
}
