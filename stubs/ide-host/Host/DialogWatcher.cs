// Stands in for the IDE user in front of the add-in's dialogs: a dialog the add-in shows is read
// out to the host's log and closed, see HostProxy.cs.
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace IdeHost
{
	/// <summary>
	/// Watches for the add-in's modal dialogs (message boxes, wizards, forms); each is written to
	/// the host's log with its texts and then closed with Cancel.
	/// </summary>
	public class DialogWatcher : IDisposable
	{
		private Host host;
		private Timer timer;
		private Hashtable seen = new Hashtable();
		/// <summary>The dialogs read out so far, each as its title and its texts.</summary>
		public ArrayList Dialogs = new ArrayList();

		public DialogWatcher(Host _host)
		{
			host = _host;
			timer = new Timer();
			timer.Interval = 200;
			timer.Tick += new EventHandler(OnTick);
			timer.Start();
		}

		private void OnTick(object sender, EventArgs e)
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (!form.Visible || !form.Modal || seen.ContainsKey(form))
					continue;
				seen[form] = true;
				string text = "\"" + form.Text + "\": " + TextOf(form);
				// a dialog shown again with the same texts is only counted
				host.Log(Dialogs.Contains(text) ? "dialog \"" + form.Text + "\" again" : "dialog " + text);
				Dialogs.Add(text);
				form.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>The texts a dialog shows: a message box's message, else the texts of its controls (a combo box's: its choice).</summary>
		public static string TextOf(Control control)
		{
			FieldInfo message = control.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			if (message != null)
				return (string)message.GetValue(control);
			StringBuilder sb = new StringBuilder();
			Collect(control, sb);
			return sb.ToString().Trim();
		}

		private static void Collect(Control control, StringBuilder sb)
		{
			foreach (Control child in control.Controls)
			{
				if (!child.Visible)
					continue;
				if ((child is TextBoxBase || child is Label || child is ComboBox) && child.Text.Trim().Length > 0)
					sb.Append(child.Text.Trim().Replace(Environment.NewLine, " ")).Append(" | ");
				Collect(child, sb);
			}
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}
}
