using System;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.Addin.UserControls.Voa.Class;

using OpenAccess.Sdk.Addin.UserControls.Voa;

using ZenreTra.Sdk.Addin.AttributeGenerator.AttributeRW;

namespace OpenAccess.Sdk.Addin.UserControls
{
	/// <summary>
	/// User control for Visual Studio integration of 
	/// OpenAccess SDK. It is used to set/change attributes 
	/// (eg. "Persistent", "HasExtent") at a class.
	/// </summary>
	internal class ClassUserControl : UserControl
	{
		private CheckBox CheckBoxPersistent;
		private CheckBox CheckBoxHasExtent;
		private ClassMappingUserControl classMappingUserControl;
		private bool voa = true;
		private bool hasClassMapping = false;
		private bool suppressChangeEvent = false;

		/// <summary>
		///  Meta data for the attached class.
		/// </summary>
		private VSMetadata metadata;

		private HelpProvider helpProvider1;
		private ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initializes the UserControl.
		/// </summary>
		public ClassUserControl()
		{
			InitializeComponent();

			classMappingUserControl.changedEventHandler 
				+= new System.EventHandler(this.classMappingUserControl_changedEventHandler);
		}

		#region Component Designer generated code
		/// <summary>
		/// Releases the unmanaged resources used by the user control and clean up
		/// the inner controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// initialization of the user control. Setting tooltips etc. 
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.CheckBoxPersistent = new System.Windows.Forms.CheckBox();
			this.CheckBoxHasExtent = new System.Windows.Forms.CheckBox();
			this.classMappingUserControl = new OpenAccess.Sdk.Addin.UserControls.Voa.Class.ClassMappingUserControl();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// CheckBoxPersistent
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxPersistent, "Persistent");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxPersistent, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxPersistent.Location = new System.Drawing.Point(8, 8);
			this.CheckBoxPersistent.Name = "CheckBoxPersistent";
			this.helpProvider1.SetShowHelp(this.CheckBoxPersistent, true);
			this.CheckBoxPersistent.Size = new System.Drawing.Size(120, 16);
			this.CheckBoxPersistent.TabIndex = 2;
			this.CheckBoxPersistent.Text = "&Persistent";
			this.toolTip1.SetToolTip(this.CheckBoxPersistent, "Mark class as persistent. Only persistent classes can be stored in a database.");
			this.CheckBoxPersistent.CheckedChanged += new System.EventHandler(this.CheckBoxPersistent_CheckedChanged);
			// 
			// CheckBoxHasExtent
			// 
			this.helpProvider1.SetHelpKeyword(this.CheckBoxHasExtent, "HasExtent");
			this.helpProvider1.SetHelpNavigator(this.CheckBoxHasExtent, System.Windows.Forms.HelpNavigator.Topic);
			this.CheckBoxHasExtent.Location = new System.Drawing.Point(136, 8);
			this.CheckBoxHasExtent.Name = "CheckBoxHasExtent";
			this.helpProvider1.SetShowHelp(this.CheckBoxHasExtent, true);
			this.CheckBoxHasExtent.Size = new System.Drawing.Size(200, 16);
			this.CheckBoxHasExtent.TabIndex = 3;
			this.CheckBoxHasExtent.Text = "&HasExtent";
			this.CheckBoxHasExtent.CheckedChanged += new System.EventHandler(this.CheckBoxHasExtent_CheckedChanged);
			// 
			// classMappingUserControl
			// 
			this.helpProvider1.SetHelpNavigator(this.classMappingUserControl, System.Windows.Forms.HelpNavigator.Topic);
			this.classMappingUserControl.Location = new System.Drawing.Point(0, 32);
			this.classMappingUserControl.Name = "classMappingUserControl";
			this.helpProvider1.SetShowHelp(this.classMappingUserControl, true);
			this.classMappingUserControl.Size = new System.Drawing.Size(344, 392);
			this.classMappingUserControl.TabIndex = 4;
			this.classMappingUserControl.AppIdClassNameChanged += new System.EventHandler(this.AppIdClassNameChanged);
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/Class.htm";
			// 
			// ClassUserControl
			// 
			this.Controls.Add(this.CheckBoxHasExtent);
			this.Controls.Add(this.CheckBoxPersistent);
			this.Controls.Add(this.classMappingUserControl);
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "ClassUserControl";
			this.helpProvider1.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(344, 416);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Reads the persistence attributes of the current class, and set
		/// the class properties respectivly.
		/// </summary>
		/// <param name="metadata">MetaData of the class.</param>
		private void SetControls(VSMetadata metadata)
		{
			bool persistent = false;
			bool extent = false;

			// Get the persistence attributes
			if (PersistentAttributeManager.GetPersistentAttributes(metadata, ref persistent, ref extent))
			{
				// set the controls
				CheckBoxPersistent.Checked = persistent;
				CheckBoxHasExtent.Checked = extent;
				CheckBoxHasExtent.Enabled = true;
				CheckBoxPersistent.Enabled = true;
			}
			else
			{
				// Attributes are corrupt => disable controls
				CheckBoxHasExtent.Enabled = false;
				CheckBoxPersistent.Enabled = false;
			}
			// When the attributes cannot be read, the baseline stays false for both flags.
			oldPersistent = persistent;
			oldExtent = extent;
			oldAppIdClass = "";
		}

		/// <summary>
		/// Activates the user control. This has to be done whenever 
		/// the user control is reactivated (selection in the solution explorer).
		/// Warning: SetControls can call events!! Therfore set the
		/// member suppressChangeEvent to true!
		/// </summary>
		public void ActivateUserControl(VSMetadata metadata)
		{
			// Set before SetControls: assigning Checked raises CheckedChanged, which would
			// otherwise write flags and recompile while the panel is only being loaded.
			suppressChangeEvent = true;
			this.metadata = metadata;
			SetControls(metadata);

			if (voa)
			{
				hasClassMapping = true;

				// activate class mapping usercontrol
				ShowClassMapping();
				CheckBoxHasExtent.Visible = false;
				classMappingUserControl.ActivateUserControl(metadata.MdClass);
				// The baseline is taken after the mapping control has loaded, so the first
				// WritePersistentFlags call does not count the loaded name as a change.
				oldAppIdClass = classMappingUserControl.AppIdClassName;
			}
			else
			{
				hasClassMapping = false;
			}
			// Cleared only after the class mapping control is activated, because loading it can
			// raise AppIdClassNameChanged or its change event.
			suppressChangeEvent = false;
		}

		/// <summary>
		/// Remember the state of the flags.
		/// </summary>
		bool oldPersistent;
		bool oldExtent;
		string oldAppIdClass;

		/// <summary>
		/// Writes the config flags to the mapping file.
		/// </summary>
		private void WritePersistentFlags()
		{
			// A write happens when Persistent flipped, or when it stays on and HasExtent or the id
			// class name differs from the baseline. Staying non-persistent never writes.
			bool changed = true;
			if (oldPersistent == CheckBoxPersistent.Checked)
			{
				if (oldPersistent==false)
					changed = false; // not persistent => no need to write flags
				else
				{
					if (oldExtent == CheckBoxHasExtent.Checked && oldAppIdClass==classMappingUserControl.AppIdClassName)
						changed = false; // did not change anything => no need to write flags
				}
			}

			if (changed)
			{
				Model.VSMetadata.CodeElementKind kind = metadata.CodeElement.Kind;

				{
					// write flags to mapping file
					PersistentAttributeManager.WritePersistentFlagsToFile(metadata, 
						CheckBoxPersistent.Checked, 
						(CheckBoxHasExtent.Enabled && CheckBoxHasExtent.Checked==false),
						false,
						classMappingUserControl!=null ? classMappingUserControl.AppIdClassName : null); // do not save

					oldPersistent = CheckBoxPersistent.Checked;
					// A disabled HasExtent box leaves the extent baseline unchanged.
					if (CheckBoxHasExtent.Enabled)
						oldExtent = CheckBoxHasExtent.Checked;
					if (classMappingUserControl!=null)
						oldAppIdClass = classMappingUserControl.AppIdClassName;
				}
				// Update "code element" and its metadata.
				metadata.SyncWithCodeModel();
				if (metadata.MdClass!=null)
					// Refresh PK fields: persistent state may have changed.
					metadata.MdClass._setPrimaryKeyFields();
			}

			// Add or remove class from voa file
			bool result = true;
			// This runs even when no flags were written, so mapping-file membership always follows
			// the Persistent box and the project is saved on each call.
			if (CheckBoxPersistent.Checked)
			{
				if (metadata.MdClass == null)
				{
					// Look the class up first so a class already in the mapping file is not added
					// twice.
					metadata.MdClass = MdClassHelper.GetMdClassByFullName(metadata.MdProject, metadata.CodeElement.FullName);

					// new class
					if (metadata.MdClass == null)
					{
						// add class to mapping file
						result = metadata.MdProject.addClassOrInterface(metadata.CodeElement.FullName);

						// try again
						metadata.MdClass = MdClassHelper.GetMdClassByFullName(metadata.MdProject, metadata.CodeElement.FullName);
					}
				}
			}
			else
			{
				// delete class from mapping file
				result = metadata.MdProject.removeClassOrInterface(metadata.CodeElement.FullName);
				// Cleared so a later re-check of Persistent looks the class up again.
				metadata.MdClass = null;
			}

			if (result)
			{
				// save mapping file
				MdProjectHelper.SaveMdProject(metadata);
			}
			else
			{	// error occured..
				ZenreTra.Sdk.Addin.UserOutput.MyMessageBox.UnexpectedError("Changing configuration file failed. Add/removing class to file failed.", null);
			}
		}

		/// <summary>
		/// Event handler which is called when the checkbox for "Persistible" is toggled.
		/// Writes the config flags to the mapping file.
		/// </summary>
		private void CheckBoxPersistent_CheckedChanged(object sender, System.EventArgs e)
		{
			if (suppressChangeEvent==false)
			{
				// Enable has extent when persistent checkbox is activated (rule for oo-extents).
				if (CheckBoxPersistent.Checked)
				{
					// Set HasExtent under suppression so its own handler does not write; the
					// single write below covers both boxes.
					suppressChangeEvent = true;
					CheckBoxHasExtent.Checked = true;
					suppressChangeEvent = false;
				}
				// Flags must be written before compiling, and the mapping control is reactivated
				// only after compiling, so it gets the refreshed MdClass.
				WritePersistentFlags();

				// Compile project so that metadata class and (class) mapping
				// object are refreshed accordingly.
				MdProjectHelper.CompileProjectMetadata(metadata, true, false);

				// Update class mapping usercontrol (only if persist'ble is on).
				if (CheckBoxPersistent.Checked)
				{
					classMappingUserControl.ActivateUserControl(metadata.MdClass);
				}
			}
			// Runs even while events are suppressed, so visibility always follows the Persistent
			// box.
			ShowClassMapping();
		}

		/// <summary>
		/// Event handler which is called when the class mapping id class name
		/// has been changed.
		/// </summary>
		private void AppIdClassNameChanged(object sender, System.EventArgs e)
		{
			if (suppressChangeEvent==false)
				WritePersistentFlags();
		}

		/// <summary>
		/// Shows the class mapping depending on the flags and flag profile (VOA,VOD)
		/// </summary>
		private void ShowClassMapping()
		{
			if (CheckBoxPersistent.Checked)
			{
				if (hasClassMapping)
					classMappingUserControl.Visible = true;			

				if (voa == false)
				{
					CheckBoxHasExtent.Visible = true;
				}
			}
			else
			{
				classMappingUserControl.Visible = false;
				CheckBoxHasExtent.Visible = false;
			}
		}

		/// <summary>
		/// Event handler which is called when the checkbox for "Has-Extent" is toggled.
		/// Writes the config flags to the mapping file.
		/// </summary>
		private void CheckBoxHasExtent_CheckedChanged(object sender, System.EventArgs e)
		{
			if (suppressChangeEvent==false)
				WritePersistentFlags();
		}

		/// <summary>
		/// Event handler which is called when class mapping settings (eg. contents of
		/// the text box textBoxAppIdClassName) are changed.
		/// Writes the config flags to the mapping file.
		/// </summary>
		private void classMappingUserControl_changedEventHandler(object sender, System.EventArgs e)
		{
			if (suppressChangeEvent==false)
				WritePersistentFlags();
		}

		public HelpProvider GetHelpProvider()
		{
			return helpProvider1;
		}
	}
}
