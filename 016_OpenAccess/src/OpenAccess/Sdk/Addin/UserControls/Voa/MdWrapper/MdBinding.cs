using System;
using System.Reflection;
using System.Windows.Forms;

using OpenAccess.Sdk.IDEMetaData;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper
{
	/// <summary>
	/// Binds a control of the metadata window or of the reverse engineering dialog to one
	/// setting. A setting of a mapping object (IMdClass, IMdField, IMdColumn, IMdLinkTable) named
	/// X is read through _getX() as an IMdValue and written back through _setX(value); a setting
	/// of a dialog is shown from the value given and written through the dialog's setter method.
	/// An edit in the control is written at once and reported through changedEventHandler with
	/// the control as sender.
	/// </summary>
	internal abstract class MdBinding
	{
		protected object mdObject;
		protected string property;
		protected Control control;
		/// <summary>The dialog's setter a change is written through; null for mapping settings.</summary>
		protected string setterName;
		/// <summary>The dialog setting's present value, in setter mode.</summary>
		protected object currentValue;
		/// <summary>Set while the control is filled, so that filling writes nothing.</summary>
		protected bool updating;

		public event EventHandler changedEventHandler;

		/// <summary>Binds the mapping object's setting property (_getProperty / _setProperty).</summary>
		protected MdBinding(Control _control, object _mdObject, string _property)
		{
			control = _control;
			mdObject = _mdObject;
			property = _property;
		}

		/// <summary>Binds a dialog setting: shown from value, written through target.setter(value).</summary>
		protected MdBinding(Control _control, object value, object target, string _setterName)
		{
			control = _control;
			mdObject = target;
			currentValue = value;
			setterName = _setterName;
		}

		protected bool SetterMode
		{
			get { return setterName != null; }
		}

		protected object Invoke(string methodName, object[] args)
		{
			Type[] types = new Type[args == null ? 0 : args.Length];
			for (int i = 0; i < types.Length; i++)
				types[i] = args[i] == null ? typeof(string) : args[i].GetType();
			MethodInfo method = mdObject.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, types, null);
			if (method == null)
				throw new MissingMethodException(mdObject.GetType().FullName, methodName);
			return method.Invoke(mdObject, args);
		}

		protected IMdValue GetMdValue()
		{
			return (IMdValue)Invoke("_get" + property, null);
		}

		/// <summary>The text the control shows: the value, or its default when it has none.</summary>
		protected string GetShownText()
		{
			if (SetterMode)
				return currentValue == null ? "" : currentValue.ToString();
			IMdValue value = GetMdValue();
			if (value == null)
				return "";
			string text = value.getText();
			if (text == null || text.Length == 0)
				text = value.getDefText();
			return text == null ? "" : text;
		}

		/// <summary>
		/// Writes the value and reports the change; an unchanged value writes nothing. A mapping
		/// setting given null, empty or its default text goes back to its default.
		/// </summary>
		protected void SetValue(object newValue)
		{
			if (updating)
				return;
			if (SetterMode)
			{
				if (Object.Equals(newValue, currentValue))
					return;
				currentValue = newValue;
				Invoke(setterName, new object[] { newValue });
				RaiseChanged();
				return;
			}
			string text = (string)newValue;
			IMdValue value = GetMdValue();
			if (text != null && (text.Length == 0 || text == value.getDefText()))
				text = null;
			if (text == value.getText())
				return;
			value.setText(text);
			Invoke("_set" + property, new object[] { value });
			RaiseChanged();
		}

		protected void RaiseChanged()
		{
			if (changedEventHandler != null)
				changedEventHandler(control, EventArgs.Empty);
		}

		/// <summary>False when the mapping does not let the setting be changed.</summary>
		public virtual bool GetMetaDataEnabled()
		{
			if (SetterMode)
				return true;
			IMdValue value = GetMdValue();
			return value != null && !value.isReadOnly();
		}

		/// <summary>Sets a mapping setting back to its default without reporting a change.</summary>
		public void ResetMdValue()
		{
			if (SetterMode)
				return;
			IMdValue value = GetMdValue();
			value.setText(null);
			Invoke("_set" + property, new object[] { value });
		}

		/// <summary>Fills the control from the setting.</summary>
		public void Update()
		{
			updating = true;
			try
			{
				Fill();
				control.Enabled = GetMetaDataEnabled();
			}
			finally
			{
				updating = false;
			}
		}

		protected abstract void Fill();

		/// <summary>Lets go of the control; the control itself stays.</summary>
		public abstract void Dispose();
	}
}
