using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// The add-in under the host stand-in: the add-in keeps the first host it is given for the
    /// process, so all the add-in tests (tests/Addin/Core too) share this one. A sample project
    /// is opened on a database of MariaDB (BACKEND_MYSQL, build/mariadb.sh).
    /// </summary>
    internal static class FormsHost
    {
        internal const string Prefix = "OpenAccess.Sdk.Addin.VSAddin.OpenAccessAddin80.";
        internal static readonly Host Host = new Host();
        static readonly ArrayList dirs = new ArrayList();

        static FormsHost()
        {
            Host.LogWriter = null;
        }

        internal static OpenAccessAddin80 Connect()
        {
            OpenAccessAddin80 addin = new OpenAccessAddin80();
            Host.Connect(addin, new AddInStandIn(Prefix.TrimEnd('.')));
            return addin;
        }

        /// <summary>The ADO.NET connection string of BACKEND_MYSQL, on the database given.</summary>
        internal static string Connection(string database)
        {
            string env = Environment.GetEnvironmentVariable("BACKEND_MYSQL");
            if (env == null)
                throw new InvalidOperationException("BACKEND_MYSQL is not set (build/mariadb.sh prints it).");
            DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
            cs.ConnectionString = env;
            if (database != null)
                cs["Database"] = database;
            return cs.ConnectionString;
        }

        internal static string Setting(string key)
        {
            DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
            cs.ConnectionString = Connection(null);
            return (string)cs[key];
        }

        /// <summary>Writes the sample project (on the database given) and opens it.</summary>
        internal static SampleProject OpenSample(string database)
        {
            string dir = Path.Combine(Path.GetTempPath(), "formstest-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            dirs.Add(dir);
            SampleProject sample = SampleProject.Create(dir, Connection(database));
            Host.OpenSolution(Path.Combine(dir, "Sample.sln"), new ProjectStandIn[] { sample.Project });
            return sample;
        }

        internal static void Disconnect(OpenAccessAddin80 addin)
        {
            Host.CloseSolution();
            Host.Disconnect(addin);
            foreach (string dir in dirs)
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            dirs.Clear();
        }

        internal static bool Exec(OpenAccessAddin80 addin, string command)
        {
            return Host.Exec(addin, Prefix + command);
        }

        /// <summary>The files of the project, by name.</summary>
        internal static ArrayList ItemNames(SampleProject sample)
        {
            ArrayList names = new ArrayList();
            foreach (ProjectItemStandIn item in sample.Project.Items.List)
                names.Add(item.Name);
            return names;
        }

        internal static XmlDocument Config(SampleProject sample)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(sample.ConfigFile);
            return doc;
        }

        /// <summary>The element at the path below openaccess, by local names ("a/b[@id='x']").</summary>
        internal static XmlElement Find(XmlDocument doc, string path)
        {
            string xpath = "//*[local-name()='openaccess']";
            foreach (string step in path.Split('/'))
            {
                int predicate = step.IndexOf('[');
                string name = predicate < 0 ? step : step.Substring(0, predicate);
                xpath += "/*[local-name()='" + name + "']" + (predicate < 0 ? "" : step.Substring(predicate));
            }
            return (XmlElement)doc.SelectSingleNode(xpath);
        }

        /// <summary>Compiles sources with the runtime (and Windows Forms) into a library, loaded.</summary>
        internal static Assembly Compile(string output, params string[] sources)
        {
            CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");
            CompilerParameters parameters = new CompilerParameters(new string[] {
                typeof(OpenAccess.Database).Assembly.Location, typeof(Form).Assembly.Location,
                "System.dll", "System.Drawing.dll", "System.Data.dll", "System.Xml.dll" }, output);
            CompilerResults results = provider.CompileAssemblyFromFile(parameters, sources);
            foreach (CompilerError error in results.Errors)
            {
                if (!error.IsWarning)
                    throw new InvalidOperationException("Building " + output + " failed: " + error);
            }
            return Assembly.LoadFrom(output);
        }

        /// <summary>Raises the control's Validated, as leaving it does.</summary>
        internal static void Leave(Control control)
        {
            typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Waits (working the message loop) until the condition holds, at most 20 s.</summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 400; i++)
            {
                if (condition())
                    return true;
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>The open window of that type name, or null.</summary>
        internal static Form OpenForm(string typeName)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().Name == typeName)
                    return form;
            }
            return null;
        }
    }
}
