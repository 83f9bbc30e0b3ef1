/*
 * A Windows Forms dialog for setting up an object provider. The user picks a context provider
 * type, a persistent class and a result method ("Query" or "Request"). Depending on that method,
 * the user then edits a query condition or picks a web method, and may give a result name. SetData
 * loads a FormObjectProviderParameters into the widgets, then runs the three SelectedIndexChanged
 * handlers once so that the query text, the visible group box and the offered result methods agree
 * with each other. GetData copies the widget values back into a parameters object. Finish closes
 * the dialog with OK only when Verify succeeds.
 */
namespace OpenAccess.RT.Design 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormObjectProvider : System.Windows.Forms.Form
	{
		/// <summary>
		/// Query template that may still contain %AliasName%; the persistent-class handler
		/// substitutes the selected class name into it.
		/// </summary>
		private string origQuery;
		private string initialQuery;

		private System.Windows.Forms.Button buttonFinish;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ComboBox comboBoxHelperTypes;
		private System.Windows.Forms.CheckBox checkBoxUsePrivate;
		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxResultType;
		private System.Windows.Forms.ComboBox comboPersClass;
		private System.Windows.Forms.Label label2;
		
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button buttonNew;

		private System.Windows.Forms.GroupBox groupBoxQuery;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxQuery;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.GroupBox groupBoxRequest;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelNamedSet;
		private System.Windows.Forms.TextBox textBoxNamedSet;
		private System.Windows.Forms.ComboBox comboBoxWebMethod;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// False while SetData fills the widgets, so the change events raised by assigning
		/// DataSource or SelectedIndex leave the query text and group boxes alone until every value
		/// is in place.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// True when the selected helper type implements the container interface; only then is
		/// "Request" offered as a result method.
		/// </summary>
		private bool isContainer = false;
		// ======================== constructor =========================
		public FormObjectProvider()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Replaces the help namespace assigned inside InitializeComponent, so this path is the
			// one in effect.
			helpProvider1.HelpNamespace = 
				"ms-help://OpenAccess/VS-Wizards/html/ObjectProvider.htm";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
		internal void GetData(FormObjectProviderParameters parms)
		{
			// fill params with data from form's widgets:
			parms.HelperTypeNamesIndex = comboBoxHelperTypes.SelectedIndex;
			parms.SelectedClassIndex   = comboPersClass.SelectedIndex;
			parms.UsePrivateScope      = checkBoxUsePrivate.Checked;
			parms.ResultType           = comboBoxResultType.Text;
			parms.WhereCondition       = textBoxQuery.Text;
			parms.NamedSetName         = textBoxNamedSet.Text;
			// A SelectedIndex of -1 leaves the existing ReqNamesIndex in parms unchanged.
			if(comboBoxWebMethod.SelectedIndex>=0)
				parms.ReqNamesIndex      = comboBoxWebMethod.SelectedIndex;

		}

		internal void SetData(FormObjectProviderParameters parms) 
		{
			initialized = false;
			// HelperTypeNames needs at least one entry, or this index throws; the placeholder
			// entry disables Finish.
			if(parms.HelperTypeNames[0]==
				"<empty, please enable and compile project first>")
				buttonFinish.Enabled=false;
			else
				buttonFinish.Enabled=true;
			comboBoxHelperTypes.DataSource		= parms.HelperTypeNames;
			comboBoxHelperTypes.SelectedIndex	= parms.HelperTypeNamesIndex;
			checkBoxUsePrivate.Checked			= parms.UsePrivateScope;	

			comboBoxHelperTypes.Select(0,0);
			comboPersClass.DisplayMember		= "Key";
			comboPersClass.ValueMember          = "Value";
			comboPersClass.DataSource			= parms.Persclasses;
			comboPersClass.SelectedIndex		= parms.SelectedClassIndex;
			comboPersClass.Select(0,0);

			comboBoxResultType.Text				= parms.ResultType;
			comboBoxResultType.SelectionLength=0;

			textBoxQuery.Text					= parms.WhereCondition;
			textBoxQuery.SelectionLength=0;		

			textBoxNamedSet.Text					= parms.NamedSetName;
			textBoxNamedSet.SelectionLength=0;		

			// If user has modified the query remember this as initialQuery.
			initialQuery                        = parms.SelectStatement;
			// Falls back to the where condition as given when the template cannot be matched
			// below, or when resolving the selected class throws.
			origQuery = parms.WhereCondition;
			try{
				Object myPc      = PersistentClassesProvider.Value(
					comboPersClass.SelectedItem);
				Type persclass   = (System.Type)myPc;
				string targetExt = persclass.Name;			
				// Example: template "SELECT * FROM %AliasName%Extent AS x;" with class Person
				// gives "SELECT * FROM PersonExtent AS x;". An exact match restores the template.
				// The condition "...AS x; WHERE x.a>1" keeps the template plus " WHERE x.a>1", so
				// a later class change substitutes again.
				string extentStr = initialQuery.Replace(
					"%AliasName%",targetExt);
				if( parms.WhereCondition.Equals(extentStr) ) {
					origQuery = initialQuery;
				} else if  (parms.WhereCondition.IndexOf(extentStr)==0) {
					origQuery = initialQuery + 
						parms.WhereCondition.Substring(extentStr.Length);
				}
			} catch(Exception){}

			// display Web methods names and select ones used :
			if(parms.ReqNames!=null)
			{
				comboBoxWebMethod.DataSource	=	parms.ReqNames;
				comboBoxWebMethod.SelectedIndex =	parms.ReqNamesIndex;
			}
			// Handlers run only after initialized is set. The class handler writes the query text,
			// the result-type handler shows the matching group, and the helper handler updates
			// isContainer.
			initialized = true;
			comboPersClass_SelectedIndexChanged(null, null);
			comboBoxResultType_SelectedIndexChanged(null, null);
			comboBoxHelperTypes_SelectedIndexChanged(null,null);
			// Rebuilds the result-method list for the current isContainer and reselects
			// parms.ResultType in it.
			this.resetResultType(parms);
		}
		/// <summary>
		/// This method is used to give the Form it's initial appearance.
		//	It initializes the widgets contained in the form.
		/// </summary>
		private void InitializeComponent()
		{
			components                     = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormObjectProvider));
			buttonFinish			   = new System.Windows.Forms.Button();
			buttonCancel			   = new System.Windows.Forms.Button();
			comboBoxHelperTypes		   = new System.Windows.Forms.ComboBox();
			checkBoxUsePrivate		   = new System.Windows.Forms.CheckBox();
			label1					   = new System.Windows.Forms.Label();
			label3					   = new System.Windows.Forms.Label();
			comboBoxResultType		   = new System.Windows.Forms.ComboBox();
			comboPersClass			   = new System.Windows.Forms.ComboBox();
			label2					   = new System.Windows.Forms.Label();
			this.toolTip1			   = new System.Windows.Forms.ToolTip(this.components);
			this.buttonNew			   = new System.Windows.Forms.Button();
			this.textBoxQuery          = new System.Windows.Forms.TextBox();
			this.textBoxNamedSet          = new System.Windows.Forms.TextBox();
			this.comboBoxWebMethod	   = new System.Windows.Forms.ComboBox();
			this.helpProvider1		   = new System.Windows.Forms.HelpProvider();
			this.groupBoxQuery		   = new System.Windows.Forms.GroupBox();
			this.label4				   = new System.Windows.Forms.Label();
			this.errorProvider1		   = new System.Windows.Forms.ErrorProvider();
			this.groupBoxRequest	   = new System.Windows.Forms.GroupBox();
			this.label6				   = new System.Windows.Forms.Label();
			this.labelNamedSet				   = new System.Windows.Forms.Label();
			this.groupBoxQuery.SuspendLayout();
			this.groupBoxRequest.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonFinish
			// 
			buttonFinish.Anchor = (AnchorStyles.Bottom|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(buttonFinish, "FinishButton");
			helpProvider1.SetHelpNavigator(buttonFinish, System.Windows.Forms.HelpNavigator.Topic);
			buttonFinish.Location              = new System.Drawing.Point(360, 272);
			buttonFinish.Name                  = "buttonFinish";
			helpProvider1.SetShowHelp(buttonFinish, true);
			buttonFinish.TabIndex              = 98;
			buttonFinish.Text                  = "Finish";
			this.toolTip1.SetToolTip(this.buttonFinish, "Complete the changes.");
			buttonFinish.Click                 += new System.EventHandler(this.buttonFinish_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor                = (AnchorStyles.Bottom|AnchorStyles.Left);
			buttonCancel.DialogResult          = System.Windows.Forms.DialogResult.Cancel;
			helpProvider1.SetHelpKeyword(buttonCancel, "CancelButton");
			helpProvider1.SetHelpNavigator(buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
			buttonCancel.Location              = new System.Drawing.Point(8, 272);
			buttonCancel.Name                  = "buttonCancel";
			helpProvider1.SetShowHelp(buttonCancel, true);
			buttonCancel.TabIndex              = 99;
			buttonCancel.Text                  = "Cancel";
			this.toolTip1.SetToolTip(this.buttonCancel, "Reject the changes made.");
			// 
			// comboBoxHelperTypes
			// 
			comboBoxHelperTypes.Anchor         = (AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(comboBoxHelperTypes, "ObjectContextProvider");
			helpProvider1.SetHelpNavigator(comboBoxHelperTypes, System.Windows.Forms.HelpNavigator.Topic);
			comboBoxHelperTypes.Location       = new System.Drawing.Point(120, 8);
			comboBoxHelperTypes.Name           = "comboBoxHelperTypes";
			helpProvider1.SetShowHelp(comboBoxHelperTypes, true);
			comboBoxHelperTypes.Size           = new System.Drawing.Size(312, 21);
			comboBoxHelperTypes.TabIndex       = 11;
			this.toolTip1.SetToolTip(this.comboBoxHelperTypes, "The object context comes from this generated class.");
			comboBoxHelperTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxHelperTypes_SelectedIndexChanged);
			// 
			// checkBoxUsePrivate
			// 
			checkBoxUsePrivate.Anchor          = (AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(checkBoxUsePrivate, "UsePrivateObjectContext");
			helpProvider1.SetHelpNavigator(checkBoxUsePrivate, System.Windows.Forms.HelpNavigator.Topic);
			checkBoxUsePrivate.Location        = new System.Drawing.Point(120, 40);
			checkBoxUsePrivate.Name            = "checkBoxUsePrivate";
			checkBoxUsePrivate.RightToLeft     = System.Windows.Forms.RightToLeft.No;
			helpProvider1.SetShowHelp(checkBoxUsePrivate, true);
			checkBoxUsePrivate.Size            = new System.Drawing.Size(160, 24);
			checkBoxUsePrivate.TabIndex        = 13;
			checkBoxUsePrivate.Text            = "Use private ObjectContext";
			this.toolTip1.SetToolTip(this.checkBoxUsePrivate, "Controls if the ObjectProvider generates a private context or shares the existing context (transaction).");
			// 
			// label1
			// 
			label1.Location                    = new System.Drawing.Point(8, 8);
			label1.Name                        = "label1";
			label1.Size                        = new System.Drawing.Size(120, 17);
			label1.TabIndex                    = 19;
			label1.Text                        = "Context Provider";
			// 
			// label3
			// 
			label3.Location                    = new System.Drawing.Point(8, 104);
			label3.Name                        = "label3";
			label3.Size                        = new System.Drawing.Size(88, 17);
			label3.TabIndex                    = 26;
			label3.Text                        = "Result Method";
			// 
			// comboBoxResultType
			// 
			comboBoxResultType.Anchor          = (AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(comboBoxResultType, "ResultType");
			helpProvider1.SetHelpNavigator(comboBoxResultType, System.Windows.Forms.HelpNavigator.Topic);
			comboBoxResultType.Items.AddRange(new object[] {
																   "Query",
																 "Request"});
			comboBoxResultType.Location        = new System.Drawing.Point(120, 104);
			comboBoxResultType.Name            = "comboBoxResultType";
			helpProvider1.SetShowHelp(comboBoxResultType, true);
			comboBoxResultType.Size            = new System.Drawing.Size(312, 21);
			comboBoxResultType.TabIndex        = 24;
			comboBoxResultType.Text            = "select result calculation";
			this.toolTip1.SetToolTip(this.comboBoxResultType, "How to build a set of objects.");
			comboBoxResultType.SelectedIndexChanged += new System.EventHandler(this.comboBoxResultType_SelectedIndexChanged);
			// 
			// comboPersClass
			// 
			comboPersClass.Anchor              = (AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(comboPersClass, "PersistentClass");
			helpProvider1.SetHelpNavigator(comboPersClass, System.Windows.Forms.HelpNavigator.Topic);
			comboPersClass.Location            = new System.Drawing.Point(120, 72);
			comboPersClass.Name                = "comboPersClass";
			helpProvider1.SetShowHelp(comboPersClass, true);
			comboPersClass.Size                = new System.Drawing.Size(312, 21);
			comboPersClass.TabIndex            = 23;
			comboPersClass.Text                = "select a persistent class";
			this.toolTip1.SetToolTip(this.comboPersClass, "The type that is the base type for the provided set of persistent objects.");
			comboPersClass.SelectedIndexChanged += new System.EventHandler(this.comboPersClass_SelectedIndexChanged);
			// 
			// label2
			// 
			label2.Location                    = new System.Drawing.Point(8, 72);
			label2.Name                        = "label2";
			label2.Size                        = new System.Drawing.Size(88, 17);
			label2.TabIndex                    = 22;
			label2.Text                        = "Persistent Class";
			// 
			// buttonNew
			// 
			buttonNew.Anchor                   = (AnchorStyles.Top|AnchorStyles.Right);
			buttonNew.DialogResult             = System.Windows.Forms.DialogResult.Yes;
			buttonNew.Enabled                  = false;
			helpProvider1.SetHelpKeyword(buttonNew, "NewButton");
			helpProvider1.SetHelpNavigator(buttonNew, System.Windows.Forms.HelpNavigator.Topic);
			buttonNew.Location                 = new System.Drawing.Point(376, 8);
			buttonNew.Name                     = "buttonNew";
			helpProvider1.SetShowHelp(buttonNew, true);
			buttonNew.Size                     = new System.Drawing.Size(56, 23);
			buttonNew.TabIndex                 = 12;
			buttonNew.Text                     = "New";
			this.toolTip1.SetToolTip(this.buttonNew, "Creates a new ObjectContextProvider.");
			buttonNew.Visible                  = false;
			// 
			// textBoxQuery
			// 
			this.textBoxQuery.AcceptsReturn    = true;
			this.textBoxQuery.AcceptsTab       = true;
			this.textBoxQuery.Anchor           = (AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(this.textBoxQuery, "QueryCondition");
			helpProvider1.SetHelpNavigator(this.textBoxQuery, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxQuery.Location         = new System.Drawing.Point(112, 12);
			this.textBoxQuery.Multiline        = true;
			this.textBoxQuery.Name             = "textBoxQuery";
			helpProvider1.SetShowHelp(this.textBoxQuery, true);
			this.textBoxQuery.Size             = new System.Drawing.Size(312, 80);
			this.textBoxQuery.TabIndex         = 28;
			this.textBoxQuery.Text             = "SELECT * FROM %AliasName%Extent AS x;";
			this.toolTip1.SetToolTip(this.textBoxQuery, "An OQL query to specify the query result.");
			this.textBoxQuery.WordWrap         = false;

			this.textBoxNamedSet.AcceptsReturn    = true;
			this.textBoxNamedSet.AcceptsTab       = true;
			this.textBoxNamedSet.Anchor           = (AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(this.textBoxNamedSet, "NamedSet");
			helpProvider1.SetHelpNavigator(this.textBoxNamedSet, System.Windows.Forms.HelpNavigator.Topic);
			errorProvider1.SetIconAlignment(this.textBoxNamedSet, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxNamedSet.Location         = new System.Drawing.Point(120, 136);
			this.textBoxNamedSet.Name             = "textBoxNamedSet";
			helpProvider1.SetShowHelp(this.textBoxNamedSet, true);
			this.textBoxNamedSet.Size             = new System.Drawing.Size(312, 20);
			this.textBoxNamedSet.TabIndex         = 25;
			this.textBoxNamedSet.Text             = "";
			this.toolTip1.SetToolTip(this.textBoxNamedSet, "A name to identify different results in an ObjectContainer.");
			this.textBoxNamedSet.WordWrap         = false;

			// 
			// comboBoxWebMethod
			// 
			this.comboBoxWebMethod.Anchor          = (AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right);
			helpProvider1.SetHelpKeyword(this.comboBoxWebMethod, "WebMethod");
			helpProvider1.SetHelpNavigator(this.comboBoxWebMethod, System.Windows.Forms.HelpNavigator.Topic);
			errorProvider1.SetIconAlignment(this.comboBoxWebMethod, System.Windows.Forms.ErrorIconAlignment.TopLeft);
			this.comboBoxWebMethod.Location        = new System.Drawing.Point(112, 24);
			this.comboBoxWebMethod.Name            = "comboBoxWebMethod";
			helpProvider1.SetShowHelp(this.comboBoxWebMethod, true);
			this.comboBoxWebMethod.Size            = new System.Drawing.Size(312, 21);
			this.comboBoxWebMethod.TabIndex        = 33;
			this.toolTip1.SetToolTip(this.comboBoxWebMethod, "The method of an ASP.NET WebService.");
			// 
			// helpProvider1
			// 
			helpProvider1.HelpNamespace            = "ms-help://OpenAccess/VS-Wizards/html/ComponentsForGUI/ObjectProvider.htm";
			// 
			// groupBoxQuery
			// 
			this.groupBoxQuery.Anchor              = (AnchorStyles.Bottom|AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right);
			this.groupBoxQuery.Controls.Add(this.label4);
			this.groupBoxQuery.Controls.Add(this.textBoxQuery);
			this.groupBoxQuery.Location            = new System.Drawing.Point(8, 160);
			this.groupBoxQuery.Name                = "groupBoxQuery";
			this.groupBoxQuery.Size                = new System.Drawing.Size(432, 104);
			this.groupBoxQuery.TabIndex            = 29;
			this.groupBoxQuery.TabStop             = false;
			// 
			// label4
			// 
			this.label4.Location                   = new System.Drawing.Point(4, 12);
			this.label4.Name                       = "label4";
			this.label4.Size                       = new System.Drawing.Size(96, 24);
			this.label4.TabIndex                   = 29;
			this.label4.Text                       = "Query Condition";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl   = this;
			// 
			// groupBoxRequest
			// 
			this.groupBoxRequest.Anchor            = (AnchorStyles.Bottom|AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right);
			this.groupBoxRequest.Controls.Add(this.comboBoxWebMethod);
			this.groupBoxRequest.Controls.Add(this.label6);
			this.groupBoxRequest.Location          = new System.Drawing.Point(8, 160);
			this.groupBoxRequest.Name              = "groupBoxRequest";
			this.groupBoxRequest.Size              = new System.Drawing.Size(432, 104);
			this.groupBoxRequest.TabIndex          = 31;
			this.groupBoxRequest.TabStop           = false;
			// 
			// label6
			// 
			this.label6.Location                   = new System.Drawing.Point(8, 24);
			this.label6.Name                       = "label6";
			this.label6.Size                       = new System.Drawing.Size(80, 24);
			this.label6.TabIndex                   = 33;
			this.label6.Text                       = "WebMethod";
			// 
			// labelNamedSet
			// 
			this.labelNamedSet.Location                   = new System.Drawing.Point(8, 136);
			this.labelNamedSet.Name                       = "labelNamedSet";
			this.labelNamedSet.Size                       = new System.Drawing.Size(84, 24);
			this.labelNamedSet.TabIndex                   = 33;
			this.labelNamedSet.Text                       = "Result Name";
			// 
			// FormObjectProvider
			// 
			this.AutoScaleBaseSize             = new System.Drawing.Size(5, 13);
			this.ClientSize                    = new System.Drawing.Size(448, 301);
			this.Controls.Add(this.labelNamedSet);
			this.Controls.Add(this.textBoxNamedSet);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(label3);
			this.Controls.Add(comboBoxResultType);
			this.Controls.Add(comboPersClass);
			this.Controls.Add(label2);
			this.Controls.Add(comboBoxHelperTypes);
			this.Controls.Add(checkBoxUsePrivate);
			this.Controls.Add(label1);
			this.Controls.Add(buttonCancel);
			this.Controls.Add(buttonFinish);
			this.Controls.Add(this.groupBoxQuery);
			this.Controls.Add(this.groupBoxRequest);
			this.HelpButton                    = true;
			helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon                          = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox                   = false;
			this.MinimizeBox                   = false;
			this.Name                          = "FormObjectProvider";
			helpProvider1.SetShowHelp(this, true);
			this.Text                          = "ObjectProvider";
			this.groupBoxQuery.ResumeLayout(false);
			this.groupBoxRequest.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		
		private void comboPersClass_SelectedIndexChanged
			(object sender, System.EventArgs e)
		{
			if(initialized && comboPersClass.SelectedIndex>=0 
				&& comboPersClass.SelectedItem!=null
				&& this.origQuery!=null ) 
			{
				try
				{
					Object myPc=PersistentClassesProvider.Value(
						comboPersClass.SelectedItem);

					Type persclass=(System.Type)myPc;

					string targetExt=persclass.Name;

					// Built from origQuery rather than the current box content, so text typed
					// since SetData is replaced.
					textBoxQuery.Text = origQuery.Replace(
						"%AliasName%",targetExt);
				}
				catch(Exception)
				{}
			}
		}

		/// <summary>
		/// Both group boxes sit at the same location, so both are hidden first and only the one
		/// matching the selection is shown; any other value leaves both hidden.
		/// </summary>
		private void comboBoxResultType_SelectedIndexChanged(
			object sender, System.EventArgs e)
		{
			if(initialized && comboBoxResultType.SelectedIndex>=0 
				&& comboBoxResultType.SelectedItem!=null)
			{
				String result = (string)comboBoxResultType.SelectedItem;
				textBoxQuery.Enabled=false;
				groupBoxQuery.Enabled=false;
				groupBoxQuery.Visible=false;
				groupBoxRequest.Enabled=false;
				groupBoxRequest.Visible=false;

				if(result.Equals("Query")){
					textBoxQuery.Enabled=true;
					groupBoxQuery.Enabled=true;
					groupBoxQuery.Visible=true;
				}else if(result.Equals("Request")){
					groupBoxRequest.Enabled=true;
					groupBoxRequest.Visible=true;

				}

			}
		}

		private void textBoxNamedSet_Validated(object sender, System.EventArgs e)
		{
			if(textBoxNamedSet.Text.CompareTo("")==0) 
				errorProvider1.SetError(textBoxNamedSet, 
					"A name of a Named Set is required.");
			else 
				errorProvider1.SetError(textBoxNamedSet, "");
		}


		public bool Verify()
		{
			// Validate runs the form's control validation; a failure there or an enabled request
			// group with no web method selected makes Finish do nothing.
			bool valid = Validate();
			if(valid)
			{
				if(groupBoxRequest.Enabled &&
					   comboBoxWebMethod.SelectedIndex<0)
					valid=false;

			}

			return valid;
		}

		private void  buttonFinish_Click(object sender, System.EventArgs e)
		{
			if(Verify()) 
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		private bool IsObjectContainerProvider(string name)
		{
			// An empty or null name throws rather than returning false.
			if(name==null || name.Length==0)
			{
				throw new System.ArgumentNullException(
					"ObjectProvider: No helper type specified.");
			}

			Type clazz = null;
			try
			{
				
				// A failed lookup leaves clazz null, which counts as not a container.
				clazz = ClassesProvider.GetClassForName(name);			
			} catch(Exception){}
			if(clazz!=null &&
				clazz.GetInterface(
				"Valvirel.Util.IObjectContainerProvider")!=null) 
			{
				return true;
			}

			return false;
		}
		private void resetResultType(FormObjectProviderParameters parms)
		{

			// Assigning DataSource and SelectedIndex here raises
			// comboBoxResultType_SelectedIndexChanged, which updates the visible group when
			// initialized is true.
			string[] items;
			if(isContainer)
				items=new string[]{"Query","Request"};
			else
			{
				items=new string[]{"Query"};
			}

			comboBoxResultType.DataSource=items;
			comboBoxResultType.SelectedIndex=-1;
			// With null parms or no matching entry, the selection stays at -1.
			if(parms!=null && parms.ResultType!=null)
			{
				for(int i=0;i<items.Length;i++)
				{
					if(items[i]==parms.ResultType)
					{
						comboBoxResultType.SelectedIndex=i;
						break;
					}
				}
			}
		}

		private void comboBoxHelperTypes_SelectedIndexChanged(
			object sender, System.EventArgs e)
		{
			if(initialized && comboBoxHelperTypes.SelectedIndex>=0 
				&& comboBoxHelperTypes.SelectedItem!=null)
			{
				bool container = 
					IsObjectContainerProvider(
					(string)comboBoxHelperTypes.SelectedItem);			

				textBoxNamedSet.Enabled=container;
				// The request group is enabled only when the helper is a container and "Request"
				// is the current result method.
				groupBoxRequest.Enabled=container &&
					"Request".Equals(comboBoxResultType.SelectedItem);

				// The list is rebuilt only when container status flips; passing null clears the
				// result-method selection.
				if(isContainer!=container)
				{
					isContainer=container;
					this.resetResultType(null);
				}

			}

		}

	}
}
