using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.Design;

namespace OpenAccess.RT.Design
{
   internal class ObjectViewDesigner : ComponentDesigner
      {
      internal ObjectViewDesigner() : base()
         {
         }
      /// <summary>
      /// This is called when the designer instance is first loaded on the designer host. 
      /// Use this method to connect component services to the designer. 
      /// This is an appropriate place to attach to events that belong to the services as well.
      /// </summary>
      public override void Initialize(IComponent component)
         {
         base.Initialize(component);
         }

      /// <summary>
      /// This is called when a component is double-clicked on the designer surface. 
      /// The visual designer will usually implement this method by invoking the component editor.
      /// </summary>
      public override void DoDefaultAction()
         {
         }


      /// <summary>
      /// Shows the ObjectView dialog. If icompArr[0] holds a view, it is edited in place; otherwise
      /// a new view is created on OK and stored back into icompArr[0]. Returns the final dialog
      /// result.
      /// </summary>
      internal static DialogResult RaiseDialog(IDesignerHost host, IComponent[] icompArr)
         {
         ObjectView selectedOV=null;
         // if no component was passed in, create one
         if (icompArr.Length>0 && icompArr[0] != null)
            selectedOV=(ObjectView)icompArr[0];

         // otherwise, we just reuse the same class
         // create the dialog and prepopulate it with the current values
         DialogResult dr=DialogResult.Yes;
         FormOVParameters formParams=null;
         bool forceNewComponent = false;
         // Yes means the user asked for a new ObjectProvider, so the dialog is rebuilt and the
         // component list then includes the newly added provider.
         while(dr== DialogResult.Yes)
         {
            // Retry keeps the inner loop reshowing the same dialog until it closes with another
            // result.
            dr=DialogResult.Retry;
            FormOV ovDialog=new FormOV();
            ArrayList components = null;
            components = DesignHelper.GetFilteredComponents(host, selectedOV, typeof(ObjectProvider));           
               formParams = new FormOVParameters(components);
               // if we have a component, display its current values in the dialog
               if (selectedOV != null)
               {
                  formParams.Updating=true;
                  if (selectedOV.RootType != null)
                     formParams.SelectedClass=selectedOV.RootType;
                  if (selectedOV.ObjectProvider!=null)
                  {                     
                     formParams.SelectedComponent=selectedOV.ObjectProvider;
                  }
               }

            // The provider just created is appended last to the filtered list, so it is
            // preselected.
            if (forceNewComponent)//we dialog has been called from inside since an addNew
               //component was pressed, so the appended component should be selected
               formParams.SelectedComponentIndex=((ArrayList)formParams.Components).Count-1;
            // now fire off the dialog
            ovDialog.SetData(formParams);
            while (dr== DialogResult.Retry)
            {
               dr=ovDialog.ShowDialog();
               // Data is read back after every close, so choices survive when the dialog is
               // reopened.
               ovDialog.GetData(formParams);
               if (dr == DialogResult.Yes)
               {
                  IComponent orgSelComponent = null;
                  IComponent[] iovCompArr;
                  // bring up a component select dialog
                  {
                     IComponent[] iovCompArrIn=new IComponent[1];
                     iovCompArr=iovCompArrIn;
                  }
                  DialogResult opDr=ObjectProviderDesigner.RaiseDialog(host, iovCompArr);
                  if (opDr == DialogResult.Cancel)
               iovCompArr=null;
                  else orgSelComponent=iovCompArr[0];
                  if (orgSelComponent!=null)
                  {
                     forceNewComponent=true;
                  }
               }
            }
         }

         // if the user confirmed the dialog and no component was passed in,
         // create one
         if (dr == DialogResult.OK)
         {
            // A view is created only when none was passed in and a host exists to own it.
            if (selectedOV == null && host != null)
               {
               selectedOV = new ObjectView(host.Container);
               // The array is how the caller receives the new component.
               if (icompArr.Length > 0)
                  icompArr[0] = selectedOV;
               }
         }
         if (dr==DialogResult.OK && selectedOV != null)
         {
            // update the component with the new settings
            try
            {
               // Each setting is applied in its own try, so a failing assignment does not stop the
               // other one.
               selectedOV.ObjectProvider = (ObjectProvider)formParams.SelectedComponent;
            }
            catch
            {
            }
            try
            {
               selectedOV.RootType = (Type)formParams.SelectedClass;
            }
            catch
            {
            }
         }
         return dr;
      }

   }
}
