using System;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.UserControls.Voa;

using ZenreTra.Sdk.Addin.AddinUserControls;

namespace OpenAccess.Sdk.Addin.UserControls
{
	/// <summary>
	/// The content of the Metadata Properties tool window: the settings of the class or of the
	/// field selected in the host, or a hint when something else is selected. The tool window
	/// creates it by its class name.
	/// </summary>
	public class MainUserControl : UserControl, IAddinUserControl
	{
		private ClassUserControl classUserControl;
		private VariableUserControl variableUserControl;
		private Label labelMessage;

		public MainUserControl()
		{
			this.labelMessage = new Label();
			this.SuspendLayout();
			this.labelMessage.Dock = DockStyle.Top;
			this.labelMessage.Height = 48;
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Text = "Select a class, structure or field.";
			this.Controls.Add(this.labelMessage);
			this.Name = "MainUserControl";
			this.Size = new System.Drawing.Size(368, 700);
			this.ResumeLayout(false);
			// Registered only after layout is finished, so the manager never gets a half-built
			// control.
			AddinUserControlManager.SetUserControl(this);
		}

		private void ShowOnly(Control control)
		{
			// Exactly one of the three is visible. The two settings controls are created on first
			// use, so null ones are skipped.
			labelMessage.Visible = control == labelMessage;
			if (classUserControl != null)
				classUserControl.Visible = control == classUserControl;
			if (variableUserControl != null)
				variableUserControl.Visible = control == variableUserControl;
		}

		void IAddinUserControl.ActivateUserControl(ZenreTra.Sdk.Addin.Model.VSMetadata selection)
		{
			// No selection, or a selection without a code element, falls back to the hint.
			if (selection == null || selection.CodeElement == null)
			{
				((IAddinUserControl)this).ShowMessage("Select a class, structure or field.");
				return;
			}
			// A fresh metadata object is built for each activation; only the project and code
			// element are carried over from the selection.
			OpenAccess.Sdk.Addin.Model.VSMetadata metadata = new OpenAccess.Sdk.Addin.Model.VSMetadata();
			metadata.Project = selection.Project;
			metadata.DteCodeElement = selection.DteCodeElement;

			switch (metadata.CodeElement.Kind)
			{
				case ZenreTra.Sdk.Addin.Model.VSMetadata.CodeElementKind.Class:
				case ZenreTra.Sdk.Addin.Model.VSMetadata.CodeElementKind.Struct:
				// Interfaces share the class control.
				case ZenreTra.Sdk.Addin.Model.VSMetadata.CodeElementKind.Interface:
					// Created on the first matching selection and reused afterwards, so the
					// control is added to Controls only once.
					if (classUserControl == null)
					{
						classUserControl = new ClassUserControl();
						classUserControl.Dock = DockStyle.Fill;
						this.Controls.Add(classUserControl);
					}
					classUserControl.ActivateUserControl(metadata);
					ShowOnly(classUserControl);
					break;
				case ZenreTra.Sdk.Addin.Model.VSMetadata.CodeElementKind.Variable:
					if (variableUserControl == null)
					{
						variableUserControl = new VariableUserControl();
						variableUserControl.Dock = DockStyle.Fill;
						this.Controls.Add(variableUserControl);
					}
					variableUserControl.ActivateUserControl(metadata);
					ShowOnly(variableUserControl);
					break;
				// Any other kind of element, such as a method, gets the hint.
				default:
					((IAddinUserControl)this).ShowMessage("Select a class, structure or field.");
					break;
			}
		}

		void IAddinUserControl.ResetUserControl()
		{
			// Only the helper state is reset; the visible control and the label text stay as they
			// are.
			MdProjectHelper.Reset();
		}

		void IAddinUserControl.ShowMessage(string message)
		{
			labelMessage.Text = message;
			ShowOnly(labelMessage);
		}
	}
}
