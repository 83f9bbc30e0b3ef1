/*
 * Maps one SCO class name to the factory class chosen for it in a data store, for editing in the
 * workbench; mappings sort by SCO class name. getFactoryClassName loads the SCO class through the
 * data store's project and, when that succeeds, offers the data store's original default factory
 * as default text and its valid factories as a pick list.
 */
using System;

namespace com.valvirel.core.jdo.tools.workbench.model
{

    public class MdSCOMapping : java.lang.Comparable
    {
        private readonly MdDataStore mdDataStore;
        private readonly System.String scoClassName; // may be null
        private System.String factoryClassName;

        public MdSCOMapping(MdDataStore mdDataStore, System.String scoClass, System.String factoryClass)
        {
            this.mdDataStore = mdDataStore;
            scoClassName = scoClass;
            factoryClassName = factoryClass;
        }

        public virtual MdDataStore getMdDataStore()
        {
            return mdDataStore;
        }

        public virtual System.String getScoClassName()
        {
            return scoClassName;
        }

        public virtual System.String getFactoryClassNameStr()
        {
            return factoryClassName;
        }

        /// <summary>
        /// Typed names outside the pick list are still accepted; if the class can't be loaded, the
        /// value shows only the stored name, with no default or pick list.
        /// </summary>
        public virtual MdValue getFactoryClassName()
        {
            MdClassNameValue val = new MdClassNameValue(factoryClassName);
            OpenAccess.Sdk.CodeModelWrapper.Class cls = mdDataStore.getProject().loadClass(scoClassName);
            if (cls != null)
            {
                val.setDefText(mdDataStore.getOriginalDefaultSCOFactory(cls));
                val.setPickList(mdDataStore.getValidSCOFactoryList(cls));
            }
            val.setOnlyFromPickList(false);
            return val;
        }

        /// <summary>
        /// Stores the text exactly as typed, including null or empty, with no check against the
        /// pick list.
        /// </summary>
        public virtual void setFactoryClassName(MdValue v)
        {
            factoryClassName = v.getText();
        }

        /// <summary>
        /// Ordinal comparison of SCO class names; the argument must be an MdSCOMapping.
        /// </summary>
        public virtual int compareTo(System.Object o)
        {
            return System.String.CompareOrdinal(scoClassName, ((MdSCOMapping) o).scoClassName);
        }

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
