using System;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper
{
	/// <summary>
	/// A check box showing a yes/no setting: an IMdValue setting whose two texts the box stands
	/// for (e.g. "true" and "false"), a plain flag read and written through a getter and a setter
	/// of the mapping object (shown inverted when asked), or a dialog's flag.
	/// </summary>
	internal class MdCheckBox : MdBinding
	{
		private CheckBox checkBox;
		private bool inverted;
		private string checkedText;
		private string uncheckedText;
		private string getter;
		private string flagSetter;

		/// <summary>Binds an IMdValue setting: checked is checkedText, unchecked is uncheckedText.</summary>
		public MdCheckBox(CheckBox _checkBox, object mdObject, string property, string _checkedText, string _uncheckedText)
			: base(_checkBox, mdObject, property)
		{
			checkBox = _checkBox;
			checkedText = _checkedText;
			uncheckedText = _uncheckedText;
			Hook();
		}

		/// <summary>Binds a flag read by the getter and written by the setter of the mapping object.</summary>
		public MdCheckBox(CheckBox _checkBox, object mdObject, string _getter, string _setter, bool _inverted)
			: base(_checkBox, mdObject, null)
		{
			checkBox = _checkBox;
			inverted = _inverted;
			getter = _getter;
			flagSetter = _setter;
			Hook();
		}

		/// <summary>Shows value and writes a change through target.setterName(bool).</summary>
		public MdCheckBox(CheckBox _checkBox, bool value, object target, string setterName)
			: base(_checkBox, value, target, setterName)
		{
			checkBox = _checkBox;
			Hook();
		}

		private void Hook()
		{
			checkBox.CheckedChanged += new EventHandler(OnCheckedChanged);
			Update();
		}

		private bool IsFlag
		{
			get { return getter != null; }
		}

		protected override void Fill()
		{
			if (IsFlag)
				checkBox.Checked = (bool)Invoke(getter, null) != inverted;
			else if (SetterMode)
				checkBox.Checked = (bool)currentValue;
			else
				checkBox.Checked = String.Compare(GetShownText(), checkedText, true) == 0;
		}

		private void OnCheckedChanged(object sender, EventArgs e)
		{
			if (updating)
				return;
			if (SetterMode)
			{
				SetValue(checkBox.Checked);
				return;
			}
			if (!IsFlag)
			{
				SetValue(checkBox.Checked ? checkedText : uncheckedText);
				return;
			}
			bool value = checkBox.Checked != inverted;
			if ((bool)Invoke(getter, null) == value)
				return;
			Invoke(flagSetter, new object[] { value });
			RaiseChanged();
		}

		/// <summary>A flag can always be changed; an IMdValue setting as its value says.</summary>
		public override bool GetMetaDataEnabled()
		{
			return IsFlag || base.GetMetaDataEnabled();
		}

		public override void Dispose()
		{
			checkBox.CheckedChanged -= new EventHandler(OnCheckedChanged);
		}
	}
}
