using System;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper
{
	/// <summary>A text box showing a setting; the text is written when the user leaves the box.</summary>
	internal class MdTextBox : MdBinding
	{
		private TextBox textBox;

		/// <summary>Binds the mapping object's setting property.</summary>
		public MdTextBox(TextBox _textBox, object mdObject, string property)
			: base(_textBox, mdObject, property)
		{
			textBox = _textBox;
			Hook();
		}

		/// <summary>Shows value and writes a change through target.setterName(string).</summary>
		public MdTextBox(TextBox _textBox, string value, object target, string setterName)
			: base(_textBox, value, target, setterName)
		{
			textBox = _textBox;
			Hook();
		}

		private void Hook()
		{
			textBox.Validated += new EventHandler(OnValidated);
			Update();
		}

		protected override void Fill()
		{
			textBox.Text = GetShownText();
		}

		private void OnValidated(object sender, EventArgs e)
		{
			SetValue(textBox.Text);
		}

		public override void Dispose()
		{
			textBox.Validated -= new EventHandler(OnValidated);
		}
	}
}
