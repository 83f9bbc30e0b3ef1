using System;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper
{
	/// <summary>
	/// A group of radio buttons choosing one value of a setting. The button whose value is
	/// null stands for the default; the button whose value is CustomValue takes the setting's
	/// text from the text box given with it.
	/// </summary>
	internal class MdRadioButton : MdBinding
	{
		public const string CustomValue = "*";

		private RadioButton[] buttons;
		private string[] values;
		private TextBox customTextBox;

		public MdRadioButton(RadioButton[] _buttons, string[] _values, TextBox _customTextBox, object mdObject, string property)
			: base(_buttons[0].Parent != null ? _buttons[0].Parent : _buttons[0], mdObject, property)
		{
			buttons = _buttons;
			values = _values;
			customTextBox = _customTextBox;
			foreach (RadioButton button in buttons)
				button.CheckedChanged += new EventHandler(OnCheckedChanged);
			if (customTextBox != null)
				customTextBox.Validated += new EventHandler(OnCheckedChanged);
			Update();
		}

		protected override void Fill()
		{
			IDEMetaDataText text = new IDEMetaDataText(GetMdValue());
			int custom = -1;
			for (int i = 0; i < buttons.Length; i++)
			{
				if (values[i] == CustomValue)
					custom = i;
				else if (values[i] == null ? text.IsDefault : values[i] == text.Text)
				{
					buttons[i].Checked = true;
					return;
				}
			}
			if (custom >= 0)
			{
				buttons[custom].Checked = true;
				if (customTextBox != null)
					customTextBox.Text = text.Text;
			}
		}

		private void OnCheckedChanged(object sender, EventArgs e)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				if (!buttons[i].Checked)
					continue;
				if (values[i] == CustomValue)
					SetValue(customTextBox != null ? customTextBox.Text : null);
				else
					SetValue(values[i]);
				return;
			}
		}

		public override void Dispose()
		{
			foreach (RadioButton button in buttons)
				button.CheckedChanged -= new EventHandler(OnCheckedChanged);
			if (customTextBox != null)
				customTextBox.Validated -= new EventHandler(OnCheckedChanged);
		}

		/// <summary>The value's own text, and whether it is left at its default.</summary>
		private struct IDEMetaDataText
		{
			internal string Text;
			internal bool IsDefault;

			internal IDEMetaDataText(OpenAccess.Sdk.IDEMetaData.IMdValue value)
			{
				Text = value == null ? null : value.getText();
				IsDefault = Text == null || Text.Length == 0;
			}
		}
	}
}
