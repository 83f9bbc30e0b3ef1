/*
 * The designer for ObjectProvider. It offers a "Modify OpenAccess Properties" verb that runs
 * RaiseDialog on the component being designed. RaiseDialog fills FormObjectProviderParameters
 * either from the existing provider or from creation defaults, then shows FormObjectProvider. On
 * OK it writes the choices back, creating a new ObjectProvider first when none was passed and a
 * host is given. The outer loop rebuilds the whole dialog after a new helper type has been
 * generated, and the inner loop reshows the dialog. Add-in runtime methods are called through
 * reflection, and their failures are ignored.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using OpenAccess;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using OpenAccess.RT;

namespace OpenAccess.RT.Design {
	/// <summary>
	/// Summary description for ObjectProviderDesigner.
	/// </summary>
	internal class ObjectProviderDesigner: System.ComponentModel.Design.ComponentDesigner{

        internal ObjectProviderDesigner(){
		}
		 
		internal static DialogResult RaiseDialog(IDesignerHost host, IComponent[] icompArr) {
            
            IComponent icomp = null;
            // An empty array or a null first element means creation mode.
            if (icompArr.Length > 0 && icompArr[0] != null){ 
                icomp = icompArr[0];
            }
			
            // A null component stays null, but any other type that is not an ObjectProvider makes
            // this cast throw.
            ObjectProvider op = (ObjectProvider)icomp;
			DialogResult  res = DialogResult.Yes;

			FormObjectProviderParameters parms = null;
			bool newCreated = false;
				
			while(res == DialogResult.Yes) {
				// Setting No guarantees the inner loop runs at least once.
				res = DialogResult.No; //result from FormObjectProvider is in this case irrelevant		
				FormObjectProvider formOV = new FormObjectProvider();
				parms = new FormObjectProviderParameters();
				// Read again on each outer pass, so a helper type generated in the previous pass
				// shows up in the list.
				parms.HelperTypeNames = ClassesProvider.HelperTypeNames;

				// get webmethod names
				try{
					Type type = ClassHelper.forName("ZenreTra.Sdk.Addin.API.RuntimeSupport").ToType();
					MethodInfo mInfo = type.GetMethod("GetWebMethods");
					// If the call fails or returns an empty list, ReqNames stays null and
					// ReqNamesIndex stays -1.
					object obj = mInfo.Invoke(null, new Object [] {null});
					if(obj != null && obj is ArrayList){
						ArrayList l = (ArrayList)obj;
						if(l.Count > 0){
							parms.ReqNames = (string[])l.ToArray(typeof(string));
							parms.ReqNamesIndex = 0;
						}
					}
				}catch(Exception){
				}

				if(op != null){ // we are in updating mode 
					parms.Updating = true;
					if (op.BaseType != null) parms.SelectedClass = op.BaseType;
					parms.HelperTypeNamesIndex = 0;
				
					if(newCreated){
						// After a helper type has been generated, the last name in the list is
						// selected.
						parms.HelperTypeNamesIndex = parms.HelperTypeNames.Length - 1;
					} else if(parms.HelperTypeNames != null){
						string name = op.ObjectContextProviderTypeName;
						int i = 0;
						foreach(string str in parms.HelperTypeNames){
							if(str.Equals(name)){
								parms.HelperTypeNamesIndex = i;
								break;
							}
							++i;
						}
					}

					parms.UsePrivateScope = op.UsePrivateObjectContext;
					parms.ResultType = op.ResultMethod.ToString();
					parms.WhereCondition = op.OQLStatement;
					parms.NamedSetName = op.ResultName;
					if(parms.ReqNames != null){
						// Array.IndexOf returns -1 for an unknown request name, so no request name
						// is written back later.
						int idx = Array.IndexOf(parms.ReqNames, op.RequestName);
						parms.ReqNamesIndex = idx;
					}
				}else{ //in creation mode
					parms.ResultType = ObjectProvider.ResultMethodType.Query.ToString();
					// A list made up only of the placeholder has exactly one entry, so it is
					// skipped here.
					if(parms.HelperTypeNames != null && parms.HelperTypeNames.Length > 1){ //the last one is for the new creation case
						string ns = null;
						try{
							Type type = ClassHelper.forName("ZenreTra.Sdk.Addin.API.RuntimeSupport").ToType();
							MethodInfo mInfo = type.GetMethod("GetProjectDefaultNamespace");
							object obj = mInfo.Invoke(null, new Object [] {});
							if(obj != null && (string)obj != null){
								ns = (string)obj;
							}
						}catch(Exception){
						}
						if(ns != null){
							ns = ns + ".";
							int i = 0;
							foreach(string str in parms.HelperTypeNames){
								// Picks the first helper type that starts with the default
								// namespace plus a dot. For example, "App" matches "App.Ctx" but
								// not "AppX.Ctx".
								if(str.IndexOf(ns) == 0){
									parms.HelperTypeNamesIndex = i;
									break;
								}
								++i;
							}
						}
					}
				}
		
				formOV.SetData(parms);
			
				while(res == DialogResult.No) {
					res = formOV.ShowDialog();
					// GetData runs after every close, even a Cancel, but the values are applied
					// only on OK.
					formOV.GetData(parms);
					
					// check for request for "New" Pers Context
					if(res == DialogResult.Yes){
						FormObjectProviderNew formNew = new FormObjectProviderNew();
						string info = "This will create a new source file and compile it";
						formNew.SetInfo(info);
						res = formNew.ShowDialog();

						
						// Back, or closing the confirmation, sets res to No, which shows the main
						// dialog again.
						if (res == DialogResult.OK) { //create a new persistent context					
							try{ 
								Type type = ClassHelper.forName("ZenreTra.Sdk.Addin.API.RuntimeSupport").ToType();
								MethodInfo mInfo = type.GetMethod("GenerateHelperFileDefaultName");
								Object obj = mInfo.Invoke(null, new Object [] {});
								// A return value of 0 counts as success. Setting Yes ends the
								// inner loop, and the outer loop rebuilds the form with newCreated
								// set.
								if(obj != null && (int)obj == 0){
									newCreated = true;
									res = DialogResult.Yes;
								}else{
									string s = "The build failed. "
										+ "You have to build your project before you can select the new class type";
									formNew.SetError(s);
									// The error dialog's result is overwritten, so after
									// acknowledging it the main dialog is shown again.
									res = formNew.ShowDialog();
									res = DialogResult.No;
								}
							} catch(Exception ex) {
								// unknown exception, so show it to user
								formNew.SetError(ex.ToString());
								res = formNew.ShowDialog();
								res = DialogResult.No;
							}
						} else {
							res = DialogResult.No;
						}
					}
				} // end while(res == DialogResult.No)
			} // end while(res == DialogResult.Yes)
			
			// A new component is created only when a host is given. DoAction passes null, so the
			// verb can only edit an existing provider.
			if(res == DialogResult.OK && op == null && host != null){
				op = new ObjectProvider(host.Container);
				// Storing the new component in the caller's array is how it gets back to the
				// caller.
				if (icompArr.Length > 0) icompArr[0] = op;
			}
			
			if(res == DialogResult.OK && op != null){
				try{
					// An index outside the helper name array is ignored, which leaves the type
					// name unchanged.
					op.ObjectContextProviderTypeName = parms.HelperTypeNames[parms.HelperTypeNamesIndex];
				}catch(Exception){}
				op.UsePrivateObjectContext = parms.UsePrivateScope;
				
				try{
					op.BaseType =  (Type)parms.SelectedClass;
				}catch(Exception){} 

				// Any ResultType other than "Query" or "Request" leaves ResultMethod as it was.
				if(parms.ResultType.Equals("Query"))
					op.ResultMethod = ObjectProvider.ResultMethodType.Query;
				else if(parms.ResultType.Equals("Request"))
					op.ResultMethod = ObjectProvider.ResultMethodType.Request;

				op.ResultName = parms.NamedSetName;
				op.OQLStatement = parms.WhereCondition;
				if(parms.ReqNamesIndex >= 0){
					op.RequestName = parms.ReqNames[parms.ReqNamesIndex];
				}
			}
			return res; 
		}// end RaiseDialog()

		void DoAction() {
			//set up args for RaiseEvent
			IComponent[] icompArr = {this.Component};

			DialogResult res = ObjectProviderDesigner.RaiseDialog(null, icompArr);

			if (res == DialogResult.OK) {
				ObjectProvider op = (ObjectProvider)Component;
				// Notifying IComponentChangeService lets the design host record that the component
				// changed.
				IComponentChangeService compChgSvc = (IComponentChangeService)op.GetService1(typeof(IComponentChangeService));
				compChgSvc.OnComponentChanged(op, null, null, null);
			}
		} // DoAction()
		public override void Initialize(IComponent component) {
			base.Initialize(component);
		}// Initialize()

		public override void DoDefaultAction() {
		}// DoDefaultAction ()

		public override DesignerVerbCollection Verbs {
			get {
				// A new collection is built on every read of Verbs.
				DesignerVerb[] daArr = new DesignerVerb[] {
						new DesignerVerb("Modify OpenAccess Properties", new EventHandler(onVerb))};
				return new DesignerVerbCollection(daArr);
			}
		} // designer verbs


		void onVerb(Object sender, EventArgs e) {
			DoAction();
		} // onVerb ()
	}// End Class ObjectProviderDesigner
}
