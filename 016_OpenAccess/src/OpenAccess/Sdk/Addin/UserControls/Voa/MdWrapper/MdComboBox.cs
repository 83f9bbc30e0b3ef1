using System;
using System.Windows.Forms;

using OpenAccess.Sdk.IDEMetaData;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper
{
	/// <summary>
	/// A combo box offering a setting's pick list; a setting that must be taken from the list
	/// cannot be typed in.
	/// </summary>
	internal class MdComboBox : MdBinding
	{
		private ComboBox comboBox;

		public MdComboBox(ComboBox _comboBox, object mdObject, string property)
			: base(_comboBox, mdObject, property)
		{
			comboBox = _comboBox;
			// Both events write the value back: picking an item, and typed text once the box is
			// validated.
			comboBox.SelectedIndexChanged += new EventHandler(OnChanged);
			comboBox.Validated += new EventHandler(OnChanged);
			Update();
		}

		protected override void Fill()
		{
			IMdValue value = GetMdValue();
			// Cleared first so that repeated fills do not duplicate items.
			comboBox.Items.Clear();
			java.util.List pickList = value == null ? null : value.getPickList();
			if (pickList != null)
			{
				java.util.Iterator it = pickList.iterator();
				while (it.hasNext())
				{
					object item = it.next();
					// Null entries in the pick list are skipped.
					if (item != null)
						comboBox.Items.Add(item.ToString());
				}
			}
			// Free typing is allowed unless the setting limits input to the list; without a value
			// the box stays editable.
			comboBox.DropDownStyle = value != null && value.isOnlyFromPickList() ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			string text = GetShownText();
			int index = comboBox.Items.IndexOf(text);
			// If the text is not in the list, a list-only box is left with nothing selected, since
			// its text cannot be set directly.
			if (index >= 0)
				comboBox.SelectedIndex = index;
			else if (comboBox.DropDownStyle == ComboBoxStyle.DropDown)
				comboBox.Text = text;
		}

		private void OnChanged(object sender, EventArgs e)
		{
			SetValue(comboBox.Text);
		}

		public override void Dispose()
		{
			// Detaching both handlers stops the combo box from writing through this binding.
			comboBox.SelectedIndexChanged -= new EventHandler(OnChanged);
			comboBox.Validated -= new EventHandler(OnChanged);
		}
	}
}
