using System;
using System.Collections;
using System.Windows.Forms;

using OpenAccess.Sdk.Addin.UserControls.Voa;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.VSAddin;

namespace OpenAccess.Sdk.Addin.UserControls.ItemTypeDialog
{
	/// <summary>
	/// Lets the user choose the element type of a collection field (for a dictionary its key and
	/// its value type) among the persistent classes of the solution and the basic types.
	/// </summary>
	internal class ItemTypeForm : Form
	{
		/// <summary>
		/// Offered after the persistent classes. All are C# keywords except DateTime and Guid,
		/// which have none and so are given by full name.
		/// </summary>
		private static readonly string[] basicTypes = new string[] {
			"string", "int", "long", "short", "byte", "bool", "char", "double", "float", "decimal",
			"System.DateTime", "System.Guid" };

		private Label labelItemType;
		private ComboBox comboBoxItemType;
		private Label labelSecondItemType;
		private ComboBox comboBoxSecondItemType;
		private Button buttonOK;
		private Button buttonCancel;
		private bool twoItemTypes;

		public ItemTypeForm(VSMetadata metadata, AddinDefs.ItemTypeKind kind, string itemType, string secondItemType)
		{
			// Only the dictionary kinds ask for a key and a value type. For every other kind the
			// second label and box stay hidden and play no part in the result.
			twoItemTypes = kind == AddinDefs.ItemTypeKind.TwoItemTypes || kind == AddinDefs.ItemTypeKind.GenericTwoItemTypes;
			this.labelItemType = new Label();
			this.comboBoxItemType = new ComboBox();
			this.labelSecondItemType = new Label();
			this.comboBoxSecondItemType = new ComboBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.labelItemType.Text = twoItemTypes ? "Key Type:" : "Item Type:";
			this.labelItemType.Location = new System.Drawing.Point(12, 15);
			this.labelItemType.Size = new System.Drawing.Size(90, 20);
			this.comboBoxItemType.Location = new System.Drawing.Point(108, 12);
			this.comboBoxItemType.Size = new System.Drawing.Size(300, 21);
			this.comboBoxItemType.Name = "comboBoxItemType";
			this.labelSecondItemType.Text = "Value Type:";
			this.labelSecondItemType.Location = new System.Drawing.Point(12, 45);
			this.labelSecondItemType.Size = new System.Drawing.Size(90, 20);
			this.labelSecondItemType.Visible = twoItemTypes;
			this.comboBoxSecondItemType.Location = new System.Drawing.Point(108, 42);
			this.comboBoxSecondItemType.Size = new System.Drawing.Size(300, 21);
			this.comboBoxSecondItemType.Name = "comboBoxSecondItemType";
			this.comboBoxSecondItemType.Visible = twoItemTypes;
			// OK closes the dialog with nothing checked here; ExitWithOK decides afterwards
			// whether the input is usable.
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(252, 78);
			this.buttonOK.Text = "OK";
			this.buttonOK.Name = "buttonOK";
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(333, 78);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Name = "buttonCancel";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(420, 113);
			this.Controls.Add(this.labelItemType);
			this.Controls.Add(this.comboBoxItemType);
			this.Controls.Add(this.labelSecondItemType);
			this.Controls.Add(this.comboBoxSecondItemType);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "ItemTypeForm";
			this.Text = "Item Type";
			this.ResumeLayout(false);

			object[] candidates = GetCandidates(metadata);
			this.comboBoxItemType.Items.AddRange(candidates);
			this.comboBoxSecondItemType.Items.AddRange(candidates);
			// Text is set after the items are added, so a name that is in the list gets selected,
			// and any other name still shows as typed.
			this.comboBoxItemType.Text = itemType;
			this.comboBoxSecondItemType.Text = secondItemType;
		}

		/// <summary>The persistent classes of the solution, then the basic types.</summary>
		private static object[] GetCandidates(VSMetadata metadata)
		{
			ArrayList result = new ArrayList();
			// With no running add-in or no open solution, only the basic types are offered.
			VASolution solution = BaseAddin.TheAddin == null ? null : BaseAddin.TheAddin.Solution;
			if (solution != null)
			{
				// The classes are keyed by name, so a class found in several projects is listed
				// once; sorting puts them in order ahead of the basic types.
				Hashtable found = new Hashtable();
				solution.GetAllPersUserDefTypesInAllNamespacesAndProjects(found,
					new AddinDefs.CheckMethodFunction(IsPersistent));
				ArrayList names = new ArrayList(found.Keys);
				names.Sort();
				result.AddRange(names);
			}
			result.AddRange(basicTypes);
			return result.ToArray();
		}

		private static bool IsPersistent(VSCodeElement element)
		{
			// A class counts as persistent only when FindAttribute finds "Persistent" on it.
			return VSMetadata.FindAttribute(element.DteCodeElement, "Persistent") != null;
		}

		/// <summary>True when the dialog was closed with OK and every type it asks for is given.</summary>
		public bool ExitWithOK()
		{
			// A box holding only spaces counts as empty. The second box is required only when two
			// types are asked for.
			return this.DialogResult == DialogResult.OK && this.comboBoxItemType.Text.Trim().Length > 0
				&& (!twoItemTypes || this.comboBoxSecondItemType.Text.Trim().Length > 0);
		}

		public void GetSelectedItemType(ref string itemType, ref string secondItemType)
		{
			itemType = this.comboBoxItemType.Text.Trim();
			// For one-type kinds the second type is always "", whatever the caller passed in.
			secondItemType = twoItemTypes ? this.comboBoxSecondItemType.Text.Trim() : "";
		}
	}
}
