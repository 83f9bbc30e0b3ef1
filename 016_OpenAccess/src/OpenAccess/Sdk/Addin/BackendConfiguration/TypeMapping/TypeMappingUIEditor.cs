/*
 * A modal UITypeEditor for the two type-mapping properties of a PropertyTable. It reads the
 * mappings from the table's MdProject and shows them in a TypeMappingForm. On OK it sets the
 * table's IsDirty flag and hands the value back unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;

using ZenreTra.Sdk.Addin.Core;

namespace OpenAccess.Sdk.Addin.BackendConfiguration.TypeMapping
{
	class TypeMappingUIEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, descriptor or instance, no dialog opens and the value passes
			// through unchanged.
			if((context != null) && (context.PropertyDescriptor != null) && (context.Instance != null))
			{
				// Any failure here, such as a bad cast or a helper exception, is swallowed
				// silently and no dialog is shown.
				try
				{
					PropertyDescriptor property = context.PropertyDescriptor;
					PropertyTable propTable = (PropertyTable)context.Instance;
					string backend = (string)propTable["backend"];
					AddinDefs.GetBackendKind(backend);
					TypeMappingForm typeConfDlg = null;
					ArrayList mapping;
					if(property.Name == PropertiesManager.ADOMappingProperty)
					{
						mapping = TypeMappingHelper.getADOTypeMappings(propTable.MdProject);
						typeConfDlg = new TypeMappingForm(mapping, false);
					}
					else
					{
						mapping = TypeMappingHelper.getCLRTypeMappings(propTable.MdProject, 
																	   propTable.VAProject.LanguageSupport);
						typeConfDlg = new TypeMappingForm(mapping, true);
					}
					typeConfDlg.Text = property.DisplayName + " - " + backend;
					if(typeConfDlg.ShowDialog() == DialogResult.OK)
					{
						// update available
						propTable.IsDirty = true;
					}
				}
				catch(Exception)
				{
					// don't even try dlg show
				}
			}
			// The base editor returns the value unchanged, so an edit is signalled only through
			// IsDirty.
			return base.EditValue(context, provider, value);
		}
	}
}
