using System;
using System.Windows.Forms;

using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.Query
{
	/// <summary>
	/// Runs OQL queries against the database of a project's connection and shows their results.
	/// </summary>
	internal class OQLQueryBrowser : Form
	{
		private VAProject project;
		private TextBox textBoxQuery;
		private Button buttonExecute;
		private ListBox listBoxResult;

		/// <summary>Opens the browser for the project; an project that is not enabled is refused.</summary>
		public static void StartQueryBrowser(VAProject project)
		{
			if (project == null || !project.IsEnabled())
			{
				AddinException ex = new AddinException(project);
				ex.Add(AddinException.ErrorCode.ErrorProjectNotEnabled, "");
				throw ex;
			}
			using (OQLQueryBrowser browser = new OQLQueryBrowser(project))
			{
				browser.ShowDialog();
			}
		}

		private OQLQueryBrowser(VAProject _project)
		{
			project = _project;
			this.textBoxQuery = new TextBox();
			this.buttonExecute = new Button();
			this.listBoxResult = new ListBox();
			this.SuspendLayout();
			this.textBoxQuery.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxQuery.Multiline = true;
			this.textBoxQuery.Location = new System.Drawing.Point(12, 12);
			this.textBoxQuery.Size = new System.Drawing.Size(480, 60);
			this.textBoxQuery.Name = "textBoxQuery";
			this.buttonExecute.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonExecute.Location = new System.Drawing.Point(500, 12);
			this.buttonExecute.Text = "Execute";
			this.buttonExecute.Name = "buttonExecute";
			this.buttonExecute.Click += new EventHandler(this.buttonExecute_Click);
			this.listBoxResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBoxResult.Location = new System.Drawing.Point(12, 80);
			this.listBoxResult.Size = new System.Drawing.Size(563, 300);
			this.listBoxResult.Name = "listBoxResult";
			this.ClientSize = new System.Drawing.Size(587, 392);
			this.Controls.Add(this.textBoxQuery);
			this.Controls.Add(this.buttonExecute);
			this.Controls.Add(this.listBoxResult);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Name = "OQLQueryBrowser";
			this.Text = "OQL Query Browser - " + project.Name;
			this.ResumeLayout(false);
		}

		/// <summary>The connection string of the project's connection.</summary>
		private string GetConnectionString()
		{
			string cs = string.Format("Backend={0};Server={1};Database={2};Driver={3};Integrated Security={4};",
				ConfigHelper.GetBackend(project), ConfigHelper.GetServerName(project), ConfigHelper.GetDatabaseName(project),
				ConfigHelper.GetDriver(project), ConfigHelper.GetIntegratedSecurity(project));
			if (!ConfigHelper.GetIntegratedSecurity(project))
				cs += "USER=" + ConfigHelper.GetUser(project) + ";PASSWORD=" + ConfigHelper.GetPassword(project) + ";";
			return cs;
		}

		private void buttonExecute_Click(object sender, EventArgs e)
		{
			listBoxResult.Items.Clear();
			IObjectScope scope = null;
			try
			{
				// the project's persistent classes come from its build output
				System.Reflection.Assembly.LoadFrom(project.GetFinalAssemblyName());
				scope = Database.Get(GetConnectionString()).GetObjectScope();
				scope.Transaction.Begin();
				foreach (object o in scope.GetOqlQuery(textBoxQuery.Text).Execute())
					listBoxResult.Items.Add(o == null ? "null" : o.ToString());
				scope.Transaction.Commit();
			}
			catch (Exception ex)
			{
				listBoxResult.Items.Add(ex.Message);
			}
			finally
			{
				if (scope != null)
					scope.Dispose();
			}
		}
	}
}
