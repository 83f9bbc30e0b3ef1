/*
 * A Windows Forms panel that edits the persistence settings of one field held in a VSMetadata
 * object. ActivateUserControl stores the metadata and reads the transient, item-type and
 * serialize-to-blob state into the controls. It then decides whether to show the main field
 * editor, the embedded-reference editor, a struct notice or only the Transient checkbox with an
 * error. The checkbox handlers write attribute changes back through metadata.UpdateAttribute, and
 * the transient handler also syncs, compiles and saves the project, then rebuilds the panel. State
 * flows through the metadata field and three flags that SetUserControls sets before
 * ActivateUserControl reads them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using OpenAccess.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;
using EnvDTE;

namespace OpenAccess.Sdk.Addin.UserControls
{
	internal class VariableUserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label LabelItemTypeCaption;
		private System.Windows.Forms.Label LabelItemTypeName;
		private System.Windows.Forms.Button ButtonItemTypeForm;
		private System.Windows.Forms.CheckBox CheckBoxTransient;
		private System.Windows.Forms.CheckBox CheckBoxSerializeToBlob;
		private OpenAccess.Sdk.Addin.UserControls.Voa.Field.MainFieldUserControl mainFieldUserControl;
		private OpenAccess.Sdk.Addin.UserControls.Voa.Field.EmbeddedReferenceUserControl embeddedReferenceUserControl;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		/// <summary>
		/// Set only by ActivateUserControl and read by every handler, so ActivateUserControl must
		/// run before the user can click any control.
		/// </summary>
		private VSMetadata metadata;
		/// <summary>
		/// True while ActivateUserControl runs, so that setting CheckBoxTransient.Checked in code
		/// does not fire the transient handler, which would write attributes and save the project.
		/// </summary>
		private bool suppressCheckChangedEvent = false;
		private System.Windows.Forms.ErrorProvider errorProvider2;
		private System.Windows.Forms.Label LabelErrorText;
		/// <summary>
		/// Set by SetItemType when a stored item type is neither persistent nor basic;
		/// ActivateUserControl then hides every editor and leaves only the Transient checkbox.
		/// </summary>
		private bool showTransientChkBox = false;
		/// <summary>
		/// Set by isValidType when an item type name is empty; ActivateUserControl then flags the
		/// item-type button with "Choose Item Type first".
		/// </summary>
		private bool showItemTypeError = false;
		private System.Windows.Forms.Label structFieldLabel;
		private System.ComponentModel.Container components = null;

		public VariableUserControl()
		{
			InitializeComponent();
		}
		
		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{

			if(disposing)	
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
		#region Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.LabelItemTypeCaption = new System.Windows.Forms.Label();
			this.LabelItemTypeName = new System.Windows.Forms.Label();
			this.ButtonItemTypeForm = new System.Windows.Forms.Button();
			this.CheckBoxTransient = new System.Windows.Forms.CheckBox();
			this.CheckBoxSerializeToBlob = new System.Windows.Forms.CheckBox();
			this.mainFieldUserControl = new OpenAccess.Sdk.Addin.UserControls.Voa.Field.MainFieldUserControl();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.errorProvider2 = new System.Windows.Forms.ErrorProvider();
			this.LabelErrorText = new System.Windows.Forms.Label();
			this.embeddedReferenceUserControl = new OpenAccess.Sdk.Addin.UserControls.Voa.Field.EmbeddedReferenceUserControl();
			this.structFieldLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// LabelItemTypeCaption
			// 
			this.helpProvider1.SetHelpKeyword(this.LabelItemTypeCaption, "ItemType");
			this.helpProvider1.SetHelpNavigator(this.LabelItemTypeCaption, System.Windows.Forms.HelpNavigator.Topic);
			this.LabelItemTypeCaption.Location = new System.Drawing.Point(8, 32);
			this.LabelItemTypeCaption.Name = "LabelItemTypeCaption";
			this.helpProvider1.SetShowHelp(this.LabelItemTypeCaption, true);
			this.LabelItemTypeCaption.Size = new System.Drawing.Size(80, 24);
			this.LabelItemTypeCaption.TabIndex = 2;
			this.LabelItemTypeCaption.Text = "ItemType:";
			// 
			// LabelItemTypeName
			// 
			this.helpProvider1.SetHelpKeyword(this.LabelItemTypeName, "ItemType");
			this.helpProvider1.SetHelpNavigator(this.LabelItemTypeName, System.Windows.Forms.HelpNavigator.Topic);
			this.LabelItemTypeName.Location = new System.Drawing.Point(88, 32);
			this.LabelItemTypeName.Name = "LabelItemTypeName";
			this.helpProvider1.SetShowHelp(this.LabelItemTypeName, true);
			this.LabelItemTypeName.Size = new System.Drawing.Size(272, 24);
			this.LabelItemTypeName.TabIndex = 3;
			// 
			// ButtonItemTypeForm
			// 
			this.errorProvider1.SetError(this.ButtonItemTypeForm, "test");
			this.helpProvider1.SetHelpKeyword(this.ButtonItemTypeForm, "ItemType");
			this.helpProvider1.SetHelpNavigator(this.ButtonItemTypeForm, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.ButtonItemTypeForm, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.ButtonItemTypeForm.Location = new System.Drawing.Point(304, 32);
			this.ButtonItemTypeForm.Name = "ButtonItemTypeForm";
			this.helpProvider1.SetShowHelp(this.ButtonItemTypeForm, true);
			this.ButtonItemTypeForm.Size = new System.Drawing.Size(32, 23);
			this.ButtonItemTypeForm.TabIndex = 4;
			this.ButtonItemTypeForm.Text = "...";
			this.ButtonItemTypeForm.Click += new System.EventHandler(this.ButtonItemTypeForm_Click);
			// 
			// CheckBoxTransient
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxTransient, "Transient");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxTransient, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxTransient.Location = new System.Drawing.Point(8, 8);
			this.CheckBoxTransient.Name = "CheckBoxTransient";
			this.helpProvider1.SetShowHelp(this.CheckBoxTransient, true);
			this.CheckBoxTransient.Size = new System.Drawing.Size(96, 16);
			this.CheckBoxTransient.TabIndex = 0;
			this.CheckBoxTransient.Text = "Transient";
			this.CheckBoxTransient.CheckedChanged += new System.EventHandler(this.CheckBoxTransient_CheckedChanged);
			// 
			// CheckBoxSerializeToBlob
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxSerializeToBlob, "SerializeToBlob");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxSerializeToBlob, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxSerializeToBlob.Location = new System.Drawing.Point(112, 8);
			this.CheckBoxSerializeToBlob.Name = "CheckBoxSerializeToBlob";
			this.helpProvider1.SetShowHelp(this.CheckBoxSerializeToBlob, true);
			this.CheckBoxSerializeToBlob.Size = new System.Drawing.Size(160, 16);
			this.CheckBoxSerializeToBlob.TabIndex = 1;
			this.CheckBoxSerializeToBlob.Text = "Serialize to Blob";
			this.CheckBoxSerializeToBlob.CheckedChanged += new System.EventHandler(this.CheckBoxSerializeToBlob_CheckedChanged);
			// 
			// mainFieldUserControl
			// 
			this.mainFieldUserControl.Location = new System.Drawing.Point(0, 56);
			this.mainFieldUserControl.Name = "mainFieldUserControl";
			this.mainFieldUserControl.Size = new System.Drawing.Size(368, 686);
			this.mainFieldUserControl.TabIndex = 5;
			// 
			// errorProvider1
			// 
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider1.ContainerControl = this;
			// 
			// errorProvider2
			// 
			this.errorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider2.ContainerControl = this;
			// 
			// LabelErrorText
			// 
			this.LabelErrorText.ForeColor = System.Drawing.Color.Red;
			this.LabelErrorText.Location = new System.Drawing.Point(16, 32);
			this.LabelErrorText.Name = "LabelErrorText";
			this.LabelErrorText.Size = new System.Drawing.Size(344, 40);
			this.LabelErrorText.TabIndex = 6;
			this.LabelErrorText.Visible = false;
			// 
			// embeddedReferenceUserControl
			// 
			this.embeddedReferenceUserControl.Location = new System.Drawing.Point(0, 38);
			this.embeddedReferenceUserControl.Name = "embeddedReferenceUserControl";
			this.embeddedReferenceUserControl.Size = new System.Drawing.Size(368, 783);
			this.embeddedReferenceUserControl.TabIndex = 7;
			// 
			// structFieldLabel
			// 
			this.structFieldLabel.ForeColor = System.Drawing.Color.Red;
			this.structFieldLabel.Location = new System.Drawing.Point(8, 70);
			this.structFieldLabel.Name = "structFieldLabel";
			this.structFieldLabel.Size = new System.Drawing.Size(344, 40);
			this.structFieldLabel.TabIndex = 8;
			this.structFieldLabel.Text = "This is a struct field. Please use the field that references this structure to s" +
				"pecify metadata properties for this field.";
			this.structFieldLabel.Visible = false;
			// 
			// VariableUserControl
			// 
			this.Controls.Add(this.embeddedReferenceUserControl);
			this.Controls.Add(this.CheckBoxSerializeToBlob);
			this.Controls.Add(this.CheckBoxTransient);
			this.Controls.Add(this.ButtonItemTypeForm);
			this.Controls.Add(this.LabelItemTypeName);
			this.Controls.Add(this.LabelItemTypeCaption);
			this.Controls.Add(this.mainFieldUserControl);
			this.Controls.Add(this.LabelErrorText);
			this.Controls.Add(this.structFieldLabel);
			this.Name = "VariableUserControl";
			this.Size = new System.Drawing.Size(368, 824);
			this.ResumeLayout(false);

		}
		#endregion

		public void ActivateUserControl(VSMetadata metadata)
		{
			this.metadata = metadata;
			// The flags are reset here because SetItemType does not run for transient fields, and
			// stale values from a previous field would otherwise persist.
			suppressCheckChangedEvent = true;
			showTransientChkBox = false;
			showItemTypeError = false;

			structFieldLabel.Visible = false;

			// Must come before the branching below, because SetItemType inside it sets
			// showTransientChkBox and showItemTypeError.
			SetUserControls();

			bool showOptions = true;


			// Without field metadata, the child editors and item type are hidden and only the
			// Transient checkbox remains.
			if (this.metadata.MdField == null)
			{				
				ShowTransientOnly(false);
			}
			else if (this.metadata.MdField != null)
			{

				// showTransientChkBox was set by SetItemType just above. A field category of 11
				// takes the same path.
				if ((showTransientChkBox || this.metadata.MdField.getCategory() == 11))
				{
					ShowTransientOnly(false);

				}
				else if (this.metadata.MdField._getElementTypeMdClass() != null && this.metadata.MdField._getElementTypeMdClass()._isStruct())
				{
					// A collection whose element type is a struct cannot be edited, so the error
					// is attached to the Transient checkbox instead.
					string error = "Collection of structures is not supported.";

					ShowTransientOnly(false);
					this.errorProvider2.SetError(this.CheckBoxTransient, error);
					this.LabelErrorText.Text = error;

				}
				else
				{

					if (showItemTypeError)
					{
						this.errorProvider1.SetError(this.ButtonItemTypeForm, "Choose Item Type first");
						this.mainFieldUserControl.Visible = false;
						this.embeddedReferenceUserControl.Visible = false;
					}
					else
					{
						this.errorProvider1.SetError(this.ButtonItemTypeForm, "");
					}

					this.errorProvider2.SetError(this.CheckBoxTransient, "");
					this.LabelErrorText.Visible = false;

					// Field is within a struct.
					if (metadata.Parent != null && metadata.Parent.Kind == vsCMElement.vsCMElementStruct)
					{
						this.mainFieldUserControl.Visible = false;
						this.embeddedReferenceUserControl.Visible = false;
						this.structFieldLabel.Visible = true;
						this.CheckBoxSerializeToBlob.Visible = false;
					}
					else if (showOptions)
					{
						// we can still show the options if we have an embedded ref, populate the embedded ref in that case
						if (metadata.MdField.isEmbeddedRef())
						{
							this.mainFieldUserControl.Visible = false;
							this.CheckBoxSerializeToBlob.Visible = false;
							this.embeddedReferenceUserControl.ActivateUserControl(metadata, metadata.MdField);
							this.embeddedReferenceUserControl.Visible = true;
						}
						else
						{
							this.embeddedReferenceUserControl.Visible = false;
							this.mainFieldUserControl.ActivateUserControl(metadata, metadata.MdField, LabelItemTypeName.Text);
							// Copies the child editor's help file so F1 on this panel's labels and
							// buttons opens the same help file.
							this.helpProvider1.HelpNamespace = this.mainFieldUserControl.GetHelpProvider().HelpNamespace;
						}
					}
					else
					{
						// we have to hide the section, because for those fields we can not specify any options at all
						this.mainFieldUserControl.Visible = false;
						this.embeddedReferenceUserControl.Visible = false;
					}
				}
			}

			// Re-enables the transient handler only after every programmatic Checked change above
			// has finished.
			suppressCheckChangedEvent = false;
		}

		private void SetUserControls()
		{
			// The transient state is set first because it decides whether the remaining controls
			// are shown and whether item type and blob are read at all.
			SetTransient();
			ShowControls(!CheckBoxTransient.Checked);
			if (!CheckBoxTransient.Checked)
			{
				SetItemType();
				SetSerializeToBlob();
			}
		}

		private void SetTransient()
		{
			this.SuspendLayout();
			if (metadata.IsVariableTransient())
			{
				CheckBoxTransient.Checked = true;
			}
			else
			{
				CheckBoxTransient.Checked = false;
			}
			this.ResumeLayout();
		}


		/// <summary>
		/// When CheckBoxTransient is checked, the field is removed from its class metadata. Either
		/// way the project is synced, compiled and saved, in that order.
		/// </summary>
		private void CheckBoxTransient_CheckedChanged(object sender, System.EventArgs e)
		{
			//refresh the tool window as flip the transient checkbox
			if (!suppressCheckChangedEvent)
			{
				if (metadata.CheckParentTypeIsPersistent())
				{
					AddinDefs.AttributeCategory categ = AddinDefs.AttributeCategory.TRANSIENT_ATTRIBUTE;
					// Checked passes an empty string and unchecked passes null, which is how
					// UpdateAttribute receives the two states.
					string content = (CheckBoxTransient.Checked) ? ("") : null;
					metadata.UpdateAttribute(categ, content);
				}

				if (CheckBoxTransient.Checked && this.metadata.MdField != null)
				{
					//remove field from metadata.
					this.metadata.MdField._getMdClass()._removeField(this.metadata.MdField);
				}

				metadata.MdProject.syncAllClassesAndInterfaces();
				OpenAccess.Sdk.Addin.UserControls.Voa.MdProjectHelper.CompileProjectMetadata(metadata, true, false);
				OpenAccess.Sdk.Addin.UserControls.Voa.MdProjectHelper.SaveMdProject(metadata);

				if (!CheckBoxTransient.Checked)
				{
					// The field was removed from the metadata when it was made transient, so it is
					// fetched again before the panel is rebuilt.
					this.metadata.MdField = this.metadata.GetMdField();

					ActivateUserControl(metadata);
				}
				else
				{
					// While transient, only the checkbox stays visible and any earlier "make this
					// field transient" error is cleared.
					this.ShowControls(!CheckBoxTransient.Checked);
					this.errorProvider2.SetError(this.CheckBoxTransient, "");
					this.LabelErrorText.Visible = false;
				}
			}
		}

		private void ShowControls(bool showControls)
		{
			this.SuspendLayout();

			ButtonItemTypeForm.Visible = showControls;
			CheckBoxSerializeToBlob.Visible = showControls;
			LabelItemTypeCaption.Visible = showControls;
			LabelItemTypeName.Visible = showControls;
			mainFieldUserControl.Visible = showControls;
			embeddedReferenceUserControl.Visible = showControls;

			this.ResumeLayout();
		}

		/// <summary>
		/// Every call shown passes false, so the type check below runs only when CheckBoxTransient
		/// is unchecked. That is a persistent field whose options cannot be shown. Enum types clear
		/// the error. Any other code type, such as a class or struct, gets a message asking for
		/// [Transient]. Type references that are not code types leave the error label unchanged.
		/// </summary>
		private void ShowTransientOnly(bool show)
		{
			try
			{
				mainFieldUserControl.Visible = show;
				embeddedReferenceUserControl.Visible = show;
				this.CheckBoxSerializeToBlob.Visible = show;
				ShowItemType(false);
				if (CheckBoxTransient.Checked == show)
				{
					CodeVariable codeVar = (CodeVariable)this.metadata.CodeElement.DteCodeElement;
					CodeTypeRef type = codeVar.Type;
					if (type.TypeKind == vsCMTypeRef.vsCMTypeRefCodeType)
					{
						CodeType codeTypeObjectMember = type.CodeType;
						if (codeTypeObjectMember.Kind == vsCMElement.vsCMElementEnum)
						{
							this.errorProvider2.SetError(this.CheckBoxTransient, "");
							this.LabelErrorText.Visible = false;
						}
						else
						{
							bool nonEnumClass = codeTypeObjectMember.Kind == vsCMElement.vsCMElementStruct;
							string theClass = (nonEnumClass) ? "struct " : "class ";

							string error = "Make this field [Transient] as it is refers to a Non-Persistent " + theClass + "or a Non-Supported Type.";
							this.errorProvider2.SetError(this.CheckBoxTransient, error);
							this.LabelErrorText.Text = error;
							this.LabelErrorText.Visible = true;
						}
					}
				}
				else
				{
					this.errorProvider2.SetError(this.CheckBoxTransient, "");
					this.LabelErrorText.Visible = false;
				}
			}
			catch (Exception)
			{
				//unable to access a ComObject internally
				this.errorProvider2.SetError(this.CheckBoxTransient, "");
				this.LabelErrorText.Visible = false;
			}
		}
		/// <summary>
		/// Reads the stored item types, normalises each with getActualItemType and Trim, and shows
		/// one name or "first / second". For example, TwoItemTypes with "string" and "Customer"
		/// shows "string / Customer". The "..." button is enabled only for the non-generic kinds.
		/// If validation fails, the label is not updated and showTransientChkBox is set instead.
		/// </summary>
		private void SetItemType()
		{
			string itemType1 = "", itemType2 = "";
			showTransientChkBox = false;
			showItemTypeError = false;
			AddinDefs.ItemTypeKind itemTypeKind = AddinDefs.ItemTypeKind.NoItemType;
			ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW.ItemTypeAttributeManager.GetExistingItemTypes(metadata, ref itemTypeKind, ref itemType1, ref itemType2);

			itemType1 = OpenAccess.Sdk.CodeModelWrapper.Utils.getActualItemType(itemType1).Trim();
			itemType2 = OpenAccess.Sdk.CodeModelWrapper.Utils.getActualItemType(itemType2).Trim();

			if (itemTypeKind == AddinDefs.ItemTypeKind.OneItemType || itemTypeKind == AddinDefs.ItemTypeKind.GenericOneItemType)
			{
				if (isValidType(itemTypeKind, itemType1, itemType2))
				{
					LabelItemTypeName.Text = itemType1.Trim();
					ShowItemType(true);
					ButtonItemTypeForm.Enabled = (itemTypeKind == AddinDefs.ItemTypeKind.OneItemType) ? true : false;
				}
				else
				{
					this.showTransientChkBox = true;
				}
			}
			else if (itemTypeKind == AddinDefs.ItemTypeKind.TwoItemTypes || itemTypeKind == AddinDefs.ItemTypeKind.GenericTwoItemTypes)
			{
				if (isValidType(itemTypeKind, itemType1, itemType2))
				{
					LabelItemTypeName.Text = itemType1.Trim() + " / " + itemType2.Trim();
					ShowItemType(true);
					ButtonItemTypeForm.Enabled = (itemTypeKind == AddinDefs.ItemTypeKind.TwoItemTypes) ? true : false;
				}
				else
				{
					this.showTransientChkBox = true;
				}
			}
			else
			{
				LabelItemTypeName.Text = "";
				ButtonItemTypeForm.Enabled = false;
				ShowItemType(false);
			}
		}

		/// <summary>
		/// Each named type must be persistent in the project or a basic type. An empty name counts
		/// as valid but sets showItemTypeError, so the panel still opens and asks the user to
		/// choose a type. Kinds without item types return false, but SetItemType never calls this
		/// method for them.
		/// </summary>
		private bool isValidType(AddinDefs.ItemTypeKind itemTypeKind, string type1, string type2)
		{
			if (itemTypeKind == AddinDefs.ItemTypeKind.OneItemType || itemTypeKind == AddinDefs.ItemTypeKind.GenericOneItemType)
			{
				if (type1 == "")
				{
					this.showItemTypeError = true;
					return true;
				}
				else if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isPersistent(metadata, type1.Trim()) == true)
				{
					return true;
				}
				else if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isBasicType(type1.Trim()) == true)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else if (itemTypeKind == AddinDefs.ItemTypeKind.TwoItemTypes || itemTypeKind == AddinDefs.ItemTypeKind.GenericTwoItemTypes)
			{
				if (type1 == "" || type2 == "")
				{
					this.showItemTypeError = true;
					return true;
				}
				if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isPersistent(metadata, type1.Trim()) == true)
				{
					if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isPersistent(metadata, type2.Trim()) == true)
					{
						return true;
					}
					else if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isBasicType(type2) == true)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isBasicType(type1.Trim()) == true)
				{
					if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isPersistent(metadata, type2.Trim()) == true)
					{
						return true;
					}
					else if (OpenAccess.Sdk.Addin.UserControls.Voa.MdClassHelper.isBasicType(type2.Trim()) == true)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Toggles the caption, the type name and the "..." button together.
		/// </summary>
		private void ShowItemType(bool show)
		{
			LabelItemTypeName.Visible = show;
			ButtonItemTypeForm.Visible = show;
			LabelItemTypeCaption.Visible = show;
		}

		private void ButtonItemTypeForm_Click(object sender, System.EventArgs e)
		{
			// ShowForm reports whether the item types changed; if so, the whole tool window is
			// reset and reactivated rather than refreshing only this panel.
			bool refreshToolWindow = OpenAccess.Sdk.Addin.UserControls.ItemTypeDialog.ItemTypeFormManager.ShowForm(this.metadata);
			if (refreshToolWindow)
			{
				ZenreTra.Sdk.Addin.AddinUserControls.AddinUserControlManager.ResetToolWindow();
				ZenreTra.Sdk.Addin.AddinUserControls.AddinUserControlManager.ActivateUserControl();
			}
		}

		/// <summary>
		/// Setting Checked here fires CheckBoxSerializeToBlob_CheckedChanged, which then writes the
		/// attribute to match the value just read.
		/// </summary>
		private void SetSerializeToBlob()
		{
			this.SuspendLayout();
			if (metadata.IsVariableSerializeToBlob())
			{
				CheckBoxSerializeToBlob.Checked = true;
			}
			else
			{
				CheckBoxSerializeToBlob.Checked = false;
			}
			this.ResumeLayout();
		}

		/// <summary>
		/// Uses the same empty-string or null convention as the transient handler, but does not
		/// sync, compile or save the project.
		/// </summary>
		private void CheckBoxSerializeToBlob_CheckedChanged(object sender, System.EventArgs e)
		{
			if (metadata.CheckParentTypeIsPersistent())
			{
				AddinDefs.AttributeCategory categ = AddinDefs.AttributeCategory.SERIALIZE_TO_BLOB;
				string content = (CheckBoxSerializeToBlob.Checked) ? ("") : null;
				metadata.UpdateAttribute(categ, content);
			}
		}
		/// <summary>
		/// Returns the help provider that this panel's labels, button and checkboxes are registered
		/// with.
		/// </summary>
		public System.Windows.Forms.HelpProvider GetHelpProvider()
		{
			return this.helpProvider1;
		}
	}
}
