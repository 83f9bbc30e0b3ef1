using System;
using System.Collections;
using System.Windows.Forms;

using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.Query
{
	/// <summary>
	/// Runs OQL queries against the database of a project's connection and shows the objects
	/// they find (their properties in a grid) and the SQL they were run as, or the error of a
	/// query that fails. The objects are read in a transaction of the browser's own scope,
	/// which stays open until the next query or until the browser is closed.
	/// </summary>
	internal class OQLQueryBrowser : Form
	{
		private VAProject project;
		private TextBox textBoxQuery;
		private Button buttonExecute;
		private DataGridView dataGridViewResult;
		private TextBox textBoxSql;
		private IObjectScope scope;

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
			this.dataGridViewResult = new DataGridView();
			this.textBoxSql = new TextBox();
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
			this.dataGridViewResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridViewResult.Location = new System.Drawing.Point(12, 80);
			this.dataGridViewResult.Size = new System.Drawing.Size(563, 230);
			this.dataGridViewResult.ReadOnly = true;
			this.dataGridViewResult.AllowUserToAddRows = false;
			this.dataGridViewResult.Name = "dataGridViewResult";
			this.textBoxSql.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxSql.Multiline = true;
			this.textBoxSql.ReadOnly = true;
			this.textBoxSql.ScrollBars = ScrollBars.Vertical;
			this.textBoxSql.Location = new System.Drawing.Point(12, 318);
			this.textBoxSql.Size = new System.Drawing.Size(563, 62);
			this.textBoxSql.Name = "textBoxSql";
			this.ClientSize = new System.Drawing.Size(587, 392);
			this.Controls.Add(this.textBoxQuery);
			this.Controls.Add(this.buttonExecute);
			this.Controls.Add(this.dataGridViewResult);
			this.Controls.Add(this.textBoxSql);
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
			dataGridViewResult.DataSource = null;
			textBoxSql.Text = "";
			try
			{
				if (scope == null)
				{
					// the project's persistent classes come from its build output
					System.Reflection.Assembly.LoadFrom(project.GetFinalAssemblyName());
					scope = Database.Get(GetConnectionString()).GetObjectScope();
				}
				if (scope.Transaction.IsActive)
					scope.Transaction.Rollback();
				scope.Transaction.Begin();
				IQuery query = scope.GetOqlQuery(textBoxQuery.Text);
				ArrayList objects = new ArrayList();
				foreach (object o in query.Execute())
					objects.Add(o);
				textBoxSql.Text = query.BackendQuery;
				dataGridViewResult.DataSource = objects;
			}
			catch (Exception ex)
			{
				textBoxSql.Text = ex.Message;
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			if (scope != null)
			{
				if (scope.Transaction.IsActive)
					scope.Transaction.Rollback();
				scope.Dispose();
				scope = null;
			}
			base.OnClosed(e);
		}
	}
}
