using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;
using OpenAccess;
using OpenAccess.RT.Design;

namespace OpenAccess.RT.Design
{
	/// <summary>
	/// This ToolBox item is used by the OpenAccess designer to drag and drop
	/// a ObjectProvider component on a form.  
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ObjectProviderToolboxItem : ToolboxItem
	{
		public ObjectProviderToolboxItem() : base()
		{
      }
		/// <summary>
		/// This serialization constructor restores the toolbox item's state through the overridable
		/// Deserialize.
		/// </summary>
		public ObjectProviderToolboxItem(SerializationInfo info, StreamingContext context) : base()
		{
			Deserialize(info, context);
		}
      /// <summary>
      /// Returning an empty array on Cancel means nothing is added to the form. Otherwise the
      /// dialog has put the created component in slot 0.
      /// </summary>
      override protected IComponent[] CreateComponentsCore(IDesignerHost host)
      {
         IComponent[] del=new IComponent[1];
         DialogResult dr=ObjectProviderDesigner.RaiseDialog(host, del);
         if (dr== DialogResult.Cancel)
            del=new IComponent[0]{};

         return del;
      }
   
      // call these virtual methods if you need to get serialized
      // data from a file and parse it to display dialogs with appropriate settings
      override protected void Deserialize(SerializationInfo info, StreamingContext context)
      {
         base.Deserialize(info, context);
      }

      override protected void Serialize(SerializationInfo info, StreamingContext context)
      {
         base.Serialize(info, context);
      }
   }
}
