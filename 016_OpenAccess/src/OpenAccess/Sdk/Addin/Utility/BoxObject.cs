/*
 * Wraps either a code element or a plain type name so it can be shown as text. When a code element
 * is present, ToString gives its short or full name according to the display mode; otherwise it
 * gives the type name.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;

using EnvDTE;

namespace OpenAccess.Sdk.Addin.Utility
{
	/// <summary>
	/// BoxObject.
	/// </summary>
    class BoxObject
    {
        private CodeElement codeElement;
        private String typeName;
        BoxObjectNameDisplayMode displayMode;

        public BoxObject(CodeElement _codeElement, string _typeName, BoxObjectNameDisplayMode _displayMode)
        {
            codeElement = _codeElement;
            typeName = _typeName;
            displayMode = _displayMode;
        }

        /// <summary>
        /// Example: with ShortName mode a code element gives its Name; any other mode gives its
        /// FullName; with no code element, typeName is returned.
        /// </summary>
        public override string ToString()
        {
            if (codeElement != null)
            {
                if (displayMode == BoxObjectNameDisplayMode.ShortName)
                    return codeElement.Name;
                else
                    return codeElement.FullName;
            }
            else
                return typeName;
        }

        /// <summary>
        /// Unlike ToString, this ignores the display mode and always prefers the code element's
        /// FullName.
        /// </summary>
        public string GetFullName()
        {
            if (codeElement != null)
                return codeElement.FullName;
            else
                return typeName;
        }
    }
}
