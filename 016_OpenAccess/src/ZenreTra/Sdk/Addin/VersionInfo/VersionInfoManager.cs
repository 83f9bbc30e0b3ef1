using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace ZenreTra.Sdk.Addin.VersionInfo
{
	/// <summary>
	/// Where the add-in is installed and which versions of its assemblies it runs with.
	/// </summary>
	internal class VersionInfoManager
	{
		/// <summary>
		/// The folder the add-in is installed in (where its assembly was loaded from, also when
		/// the host runs a shadow copy of it).
		/// </summary>
		public static string GetAddinPath()
		{
			return Path.GetDirectoryName(new Uri(typeof(VersionInfoManager).Assembly.CodeBase).LocalPath);
		}

		/// <summary>
		/// One line per assembly: the add-in itself and the assemblies it was built against, with
		/// their versions and the file each was loaded from.
		/// </summary>
		public static string GetVersionInfo()
		{
			StringBuilder sb = new StringBuilder();
			Assembly addin = typeof(VersionInfoManager).Assembly;
			AppendAssembly(sb, addin.GetName(), addin.Location);
			foreach (AssemblyName name in addin.GetReferencedAssemblies())
			{
				string location = null;
				try
				{
					location = Assembly.Load(name).Location;
				}
				catch (Exception)
				{
					location = "(not found)";
				}
				AppendAssembly(sb, name, location);
			}
			return sb.ToString();
		}

		private static void AppendAssembly(StringBuilder sb, AssemblyName name, string location)
		{
			sb.Append(name.Name).Append(" ").Append(name.Version).Append("  ").Append(location).Append(Environment.NewLine);
		}

		/// <summary>Shows the version information in a dialog.</summary>
		public static void ShowVersionInfo()
		{
			using (VersionInfoForm form = new VersionInfoForm(GetVersionInfo()))
			{
				form.ShowDialog();
			}
		}
	}

	/// <summary>The dialog the Version Info command shows.</summary>
	internal class VersionInfoForm : Form
	{
		private TextBox textBoxInfo;
		private Button buttonOK;

		public VersionInfoForm(string info)
		{
			this.textBoxInfo = new TextBox();
			this.buttonOK = new Button();
			this.SuspendLayout();
			this.textBoxInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxInfo.Location = new System.Drawing.Point(12, 12);
			this.textBoxInfo.Multiline = true;
			this.textBoxInfo.ReadOnly = true;
			this.textBoxInfo.ScrollBars = ScrollBars.Both;
			this.textBoxInfo.WordWrap = false;
			this.textBoxInfo.Size = new System.Drawing.Size(560, 220);
			this.textBoxInfo.Name = "textBoxInfo";
			this.textBoxInfo.Text = info;
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(497, 242);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Text = "OK";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(584, 277);
			this.Controls.Add(this.textBoxInfo);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.Name = "VersionInfoForm";
			this.Text = "OpenAccess Version Info";
			this.ResumeLayout(false);
		}
	}
}
