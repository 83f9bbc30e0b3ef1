// Stands in for a user's project in the IDE: the sample project the host stand-in opens (its files
// are written from here): Sample, with a persistent class Person, its App.config naming the
// connection SampleConnection, and a reference to the library SampleModel (a persistent class
// Address and its own openaccess configuration, embedded as app.config). Building it is the host's part, done with the C#
// compiler the framework provides. See HostProxy.cs.
using System;
using System.CodeDom.Compiler;
using System.Data.Common;
using System.IO;

namespace IdeHost
{
	public class SampleProject
	{
		public const string ConnectionId = "SampleConnection";

		/// <summary>The folder the project's files are in.</summary>
		public string Dir;
		/// <summary>The project as the host shows it.</summary>
		public ProjectStandIn Project;
		public string ConfigFile;
		public string ModelAssembly;

		/// <summary>
		/// Writes the project into dir, builds SampleModel and returns the project enabled for
		/// OpenAccess (its settings in its globals, App.config as a project item), connected to
		/// the database the ADO.NET connection string names (Server, Port, Database, Uid, Pwd).
		/// </summary>
		public static SampleProject Create(string dir, string connectionString)
		{
			SampleProject sample = new SampleProject();
			sample.Dir = dir;
			Directory.CreateDirectory(dir);
			string modelDir = Path.Combine(dir, "SampleModel");
			Directory.CreateDirectory(modelDir);
			File.WriteAllText(Path.Combine(dir, "Sample.csproj"), "<Project />");
			File.WriteAllText(Path.Combine(dir, "Person.cs"), PersonSource);
			File.WriteAllText(Path.Combine(modelDir, "Address.cs"), AddressSource);
			File.WriteAllText(Path.Combine(modelDir, "app.config"), ModelConfig);
			sample.ConfigFile = Path.Combine(dir, "App.config");
			File.WriteAllText(sample.ConfigFile, AppConfig.Replace("$connection$", ConnectionElements(connectionString)));

			string openAccess = typeof(OpenAccess.Database).Assembly.Location;
			sample.ModelAssembly = Path.Combine(modelDir, "SampleModel.dll");
			Compile(new string[] { Path.Combine(modelDir, "Address.cs") }, sample.ModelAssembly,
				new string[] { openAccess }, Path.Combine(modelDir, "app.config"));

			string sep = Path.DirectorySeparatorChar.ToString();
			ProjectStandIn project = new ProjectStandIn(Path.Combine(dir, "Sample.csproj"), "bin" + sep + "Debug" + sep, "Sample.dll");
			project.Items.AddFromFile(Path.Combine(dir, "Person.cs"));
			project.Items.AddFromFile(sample.ConfigFile);
			project.ReferenceList.Add(openAccess);
			project.ReferenceList.Add(sample.ModelAssembly);
			sample.Project = project;
			sample.SetSetting("Enhancing", "true");
			sample.SetSetting("UpdateDatabase", "true");
			sample.SetSetting("ConfigFile", "App.config");
			sample.SetSetting("ConnectionId", ConnectionId);
			sample.SetSetting("EnhancementOutputLevel", "1");
			return sample;
		}

		/// <summary>The add-in keeps its settings of a project in the project's globals as OpenAccess_name.</summary>
		public void SetSetting(string name, string value)
		{
			Project.ProjectGlobals.Values["OpenAccess_" + name] = value;
			Project.ProjectGlobals.Persists["OpenAccess_" + name] = true;
		}

		/// <summary>The project's build output.</summary>
		public string OutputAssembly
		{
			get { return Path.Combine(Path.Combine(Path.Combine(Dir, "bin"), "Debug"), "Sample.dll"); }
		}

		/// <summary>Builds the project into bin/Debug, as the host does before its build events.</summary>
		public void Build()
		{
			string output = Path.GetDirectoryName(OutputAssembly);
			Directory.CreateDirectory(output);
			File.Copy(ModelAssembly, Path.Combine(output, "SampleModel.dll"), true);
			Compile(new string[] { Path.Combine(Dir, "Person.cs") }, OutputAssembly,
				new string[] { typeof(OpenAccess.Database).Assembly.Location, ModelAssembly }, null);
		}

		static void Compile(string[] sources, string output, string[] references, string resource)
		{
			CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");
			CompilerParameters parameters = new CompilerParameters(references, output);
			parameters.GenerateExecutable = false;
			if (resource != null)
				parameters.EmbeddedResources.Add(resource);
			CompilerResults results = provider.CompileAssemblyFromFile(parameters, sources);
			foreach (CompilerError error in results.Errors)
			{
				if (!error.IsWarning)
					throw new InvalidOperationException("Building " + output + " failed: " + error);
			}
		}

		/// <summary>The connection's elements from the connection string (Server, Port, Database, Uid, Pwd); the port goes with the server as host:port.</summary>
		static string ConnectionElements(string connectionString)
		{
			DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
			cs.ConnectionString = connectionString;
			string nl = Environment.NewLine;
			string server = Value(cs, "Server");
			if (Value(cs, "Port").Length > 0)
				server += ":" + Value(cs, "Port");
			return "        <databasename>" + Value(cs, "Database") + "</databasename>" + nl
				+ "        <servername>" + server + "</servername>" + nl
				+ "        <user>" + Value(cs, "Uid") + "</user>" + nl
				+ "        <password>" + Value(cs, "Pwd") + "</password>";
		}

		static string Value(DbConnectionStringBuilder cs, string key)
		{
			object value;
			return cs.TryGetValue(key, out value) ? System.Security.SecurityElement.Escape(value.ToString()) : "";
		}

		const string PersonSource = @"using System;
using OpenAccess;

namespace Sample
{
    /// <summary>A persistent class of the sample project; its address is kept in two fields.</summary>
    [Persistent]
    public class Person
    {
        private string name;
        private int age;
        private string street;
        private string city;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Age
        {
            get { return age; }
            set { age = value; }
        }

        public SampleModel.Address Address
        {
            get
            {
                SampleModel.Address address = new SampleModel.Address();
                address.Street = street;
                address.City = city;
                return address;
            }
            set
            {
                street = value.Street;
                city = value.City;
            }
        }
    }
}
";

		const string AddressSource = @"using System;
using OpenAccess;

namespace SampleModel
{
    /// <summary>A persistent class of the library the sample project references.</summary>
    [Persistent]
    public class Address
    {
        private string street;
        private string city;

        public string Street
        {
            get { return street; }
            set { street = value; }
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }
    }
}
";

		const string ModelConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <openaccess>
    <mappings current=""modelMapping"">
      <mapping id=""modelMapping"">
        <namespace name=""SampleModel"" />
      </mapping>
    </mappings>
  </openaccess>
</configuration>
";

		const string AppConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""openaccess"" type=""OpenAccess.Config.ConfigSectionHandler, OpenAccess"" />
  </configSections>
  <openaccess>
    <references />
    <connections>
      <connection id=""SampleConnection"">
$connection$
        <backendconfigurationname>mysqlConfiguration</backendconfigurationname>
      </connection>
    </connections>
    <backendconfigurations>
      <backendconfiguration id=""mysqlConfiguration"" backend=""mysql"">
        <mappingname>sampleMapping</mappingname>
      </backendconfiguration>
    </backendconfigurations>
    <mappings current=""sampleMapping"">
      <mapping id=""sampleMapping"">
        <namespace name=""Sample"" />
      </mapping>
    </mappings>
  </openaccess>
</configuration>
";
	}
}
