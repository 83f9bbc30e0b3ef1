using System;
using System.Reflection;
using System.Windows.Forms;
using IdeHost;
using OpenAccess;
using OpenAccess.Sdk.Addin.VSAddin;
using Tests.Runtime;
using Xunit;
using static Tests.Addin.Forms.FormsHost;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// The OQL query browser (queryTesterCEH -> OQLQueryBrowser.StartQueryBrowser) runs a
    /// query typed into it against the project's MariaDB database and shows the objects and the
    /// SQL. The project's database is that of the persistence tests' model; the browser's
    /// Database is opened behind the runtime's licence check, as RuntimeDatabase opens it.
    /// </summary>
    [Collection("Addin host")]
    public class QueryBrowserTests
    {
        /// <summary>Types the query, runs it and returns the grid's rows and the SQL box's text.</summary>
        static string Run(Form browser, string oql, out DataGridView grid)
        {
            FormDriver.Find<TextBox>(browser, "textBoxQuery").Text = oql;
            FormDriver.ButtonText(browser, "Execute").PerformClick();
            grid = FormDriver.Find<DataGridView>(browser, "dataGridViewResult");
            return FormDriver.Find<TextBox>(browser, "textBoxSql").Text;
        }

        /// <summary>The browser's Database (of the project's connection), opened behind the licence check.</summary>
        static void OpenDatabaseOf(Form browser)
        {
            string url = (string)browser.GetType().GetMethod("GetConnectionString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(browser, null);
            RuntimeDatabase.Open(Database.Get(url));
        }

        static void StoreCustomer(string name, int rating)
        {
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                scope.Add(New("Customer", name, rating));
                scope.Transaction.Commit();
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        /// <summary>A query lists its objects with their properties and shows the SQL it ran as; a malformed one shows its error.</summary>
        [Fact]
        public void Execute_ListsTheObjectsAndTheSql_MalformedQueryShowsTheError()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 6);
            StoreCustomer("Browser-" + id, 3);
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample("backend_pm");
                    sample.Build();
                    string sql = null;
                    string error = null;
                    int rows = -1;
                    int rowsAfterError = -1;
                    string name = null;
                    driver.On("OQLQueryBrowser", browser =>
                    {
                        OpenDatabaseOf(browser);
                        DataGridView grid;
                        sql = Run(browser, "SELECT * FROM CustomerExtent AS c WHERE c.name = '" + "Browser-" + id + "'", out grid);
                        rows = grid.Rows.Count;
                        if (rows > 0)
                            name = (string)grid.Rows[0].Cells["Name"].Value;
                        error = Run(browser, "SELECT * FROM CustomerExtent AS c WHERE c.name ===", out grid);
                        rowsAfterError = grid.Rows.Count;
                        browser.Close();
                    });
                    Assert.True(Exec(addin, "OQLQueryBrowser"), driver.ClosedText);
                    Assert.Null(driver.Failure);
                    Assert.Equal(1, rows);
                    Assert.Equal("Browser-" + id, name);
                    Assert.StartsWith("SELECT ", sql);
                    Assert.Contains("FROM customer", sql);
                    Assert.Contains("unexpected token", error);
                    Assert.Equal(0, rowsAfterError);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>A project that is not enabled is refused before the browser opens.</summary>
        [Fact]
        public void ProjectNotEnabled_IsRefused()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    sample.Project.ProjectGlobals.Values.Remove("OpenAccess_Enhancing");
                    Assert.False(Exec(addin, "OQLQueryBrowser"));
                    Assert.Null(OpenForm("OQLQueryBrowser"));
                    Assert.Contains("not enabled", driver.ClosedText);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }
    }
}
