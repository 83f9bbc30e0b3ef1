/*
 * Shows a dialog for choosing an item type and log table for a code element of a persistent type,
 * and writes the choice back when the user confirms with OK. Values already present are read first
 * and passed to the dialog as its starting selection.
 */
using System;
using EnvDTE;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW;
using ZenreTra.Sdk.Addin.UserOutput;

namespace OpenAccess.Sdk.Addin.UserControls.ItemTypeDialog
{
    class ItemTypeFormManager
    {
        public ItemTypeFormManager()
        {
        }

        /// <summary>
        /// Returns true only when OK was pressed and the write finished without throwing; every
        /// other path returns false.
        /// </summary>
        public static bool ShowForm(VSMetadata metadata)
        {
            bool retVal = false;
            string selectedItemType = "";
            string selectedLogTable = "";
            // These defaults are passed by ref so that existing values can replace them; kind then
            // reaches the write step unchanged, since the dialog returns only the type and table.
            AddinDefs.ItemTypeKind kind = AddinDefs.ItemTypeKind.NoItemType;
            if (metadata.CodeElement != null)
            {
                if (metadata.CheckParentTypeIsPersistent())
                {
                    try
                    {
                        if (FormatChecker.ElementCheck(metadata))
                        {
                            ItemTypeAttributeManager.GetExistingItemTypes(metadata, ref kind, ref selectedItemType, ref selectedLogTable);
                            ItemTypeForm dlg = new ItemTypeForm(metadata, kind, selectedItemType, selectedLogTable);
                            dlg.ShowDialog();
                            retVal = dlg.ExitWithOK();
                            if (retVal)
                            {
                                dlg.GetSelectedItemType(ref selectedItemType, ref selectedLogTable);
                                ItemTypeAttributeManager.WriteItemTypeToFile(metadata, kind, selectedItemType, selectedLogTable);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reset because an exception may come after OK, such as during the write.
                        retVal = false;
                        MyMessageBox.UnexpectedError(ex.ToString(), ex);
                    }
                }
            }
            else
            {
                // A missing code element shows a message, but a non-persistent parent type returns
                // false silently.
                MyMessageBox.AddinManager();
            }
            return retVal;

        }
    }
}
