namespace Renvizo.Tools
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Reflection;
	using OpenAccess;
	using OpenAccess.SPI;
	using OpenAccess.SPI.Util;

	/// <summary>
	/// Command line start of the schema tool: creates the schema of the persistent classes of an
	/// assembly, migrates it, or creates the database, through the backend's schema adapter.
	/// The options are those of SchemaProperties, SchemaCreateProperties,
	/// SchemaUpdateProperties and DatabaseCreationProperties plus the tool's own. Returns 1 on
	/// bad arguments, on a failure and when the adapter reported errors, else 0.
	/// </summary>
	internal class VSchema : IOutputAdapter
	{
		private SchemaToolProperties toolProps = new SchemaToolProperties();
		private SchemaProperties schemaProps = new SchemaProperties();
		private SchemaCreateProperties createProps = new SchemaCreateProperties();
		private SchemaUpdateProperties updateProps = new SchemaUpdateProperties();
		private DatabaseCreationProperties dbProps = new DatabaseCreationProperties();

		private ArgumentParser argParser = new ArgumentParser();
		private TextWriter outStream = System.Console.Out;
		private TextWriter errStream = System.Console.Error;
		private int errors;

		private const string UsageStringHead = "\nUsage: VSchema -assembly:<filename> (-create | -update | -createDatabase) [options]";

		static int Main(string[] args)
		{
			return new VSchema().Run(args);
		}

		private int Run(string[] args)
		{
			argParser.AddArguments("General options:", toolProps.GetType());
			argParser.AddArguments("Schema options:", schemaProps.GetType());
			argParser.AddArguments("Options of -create:", createProps.GetType());
			argParser.AddArguments("Options of -update:", updateProps.GetType());
			argParser.AddArguments("Options of -createDatabase:", dbProps.GetType());

			ShowStartupMessage();

			try
			{
				argParser.Parse(args, new object[] { toolProps, schemaProps, createProps, updateProps, dbProps });
				if (toolProps.Help)
				{
					PrintUsage();
					return 0;
				}
				CheckArgs();
			}
			catch (ArgumentException e)
			{
				errStream.WriteLine("\nError: " + e.Message);
				PrintUsage();
				return 1;
			}

			try
			{
				RunCommand();
			}
			catch (Exception e)
			{
				errStream.WriteLine("\nError: " + e.Message);
				return 1;
			}
			return errors == 0 ? 0 : 1;
		}

		private void CheckArgs()
		{
			int actions = (toolProps.Create ? 1 : 0) + (toolProps.Update ? 1 : 0) + (toolProps.CreateDatabase ? 1 : 0);
			if (actions != 1)
				throw new ArgumentException("Please specify one of -create, -update and -createDatabase.");
			if (toolProps.Assembly == null)
				throw new ArgumentException("Please specify assembly-file-name with '-assembly:<filename>'.");
		}

		private void RunCommand()
		{
			Assembly assembly = Assembly.LoadFrom(toolProps.Assembly);
			ISchemaAdapter adapter = Backends.GetGenieBackend().GetSchemaAdapter();
			if (toolProps.Create)
			{
				string script = adapter.Create(assembly, toolProps.Reference, schemaProps, createProps, this);
				outStream.WriteLine("Schema script: " + script);
			}
			else if (toolProps.Update)
			{
				string script = adapter.Update(assembly, toolProps.Reference, schemaProps, updateProps, this);
				outStream.WriteLine("Migration script: " + script);
			}
			else
			{
				try
				{
					adapter.CreateDatabase(assembly, toolProps.Reference, schemaProps, dbProps, this);
				}
				catch (ApplicationException e)
				{
					// With -checkOnly an existing database is signalled by this message.
					if (!"DatabaseExisted".Equals(e.Message))
						throw;
				}
				if (dbProps.CheckOnly)
					outStream.WriteLine(dbProps.DatabaseExisted ? "The database exists." : "The database does not exist.");
			}
		}

		public void LogInfo(string msg)
		{
			outStream.WriteLine(msg);
		}

		public void LogWarning(string msg)
		{
			outStream.WriteLine("Warning: " + msg);
		}

		public void LogError(string msg)
		{
			errors++;
			errStream.WriteLine("Error: " + msg);
		}

		private void ShowStartupMessage()
		{
			System.Version ver = typeof(VSchema).Assembly.GetName().Version;
			outStream.WriteLine("OpenAccess .NET Schema Tool, Version " + ver);
			outStream.WriteLine("Copyright (C) 1996-2006 Renvizo");
		}

		private void PrintUsage()
		{
			outStream.WriteLine(UsageStringHead);
			outStream.WriteLine(argParser.GetUsageText());
		}
	}

	/// <summary>
	/// The options of the tool itself: the input assembly, its references and the action.
	/// </summary>
	internal class SchemaToolProperties
	{
		[Argument("The assembly with [Persistent] classes", "filename")]
		public string Assembly
		{
			get { return assemblyFileName; }
			set { assemblyFileName = value; }
		}

		[Argument("List of referenced assemblies", "filelist")]
		public ArrayList Reference
		{
			get { return referencedAssemblies; }
			set { referencedAssemblies = value; }
		}

		[Argument("Create the schema: write the DDL script, run it with -direct")]
		public bool Create
		{
			get { return create; }
			set { create = value; }
		}

		[Argument("Migrate the schema to the classes: write the script, run it with -direct")]
		public bool Update
		{
			get { return update; }
			set { update = value; }
		}

		[Argument("Create the database named in the connection, run it with -direct")]
		public bool CreateDatabase
		{
			get { return createDatabase; }
			set { createDatabase = value; }
		}

		[Argument("Show this help")]
		public bool Help
		{
			get { return help; }
			set { help = value; }
		}

		private string assemblyFileName;
		private ArrayList referencedAssemblies = new ArrayList();
		private bool create;
		private bool update;
		private bool createDatabase;
		private bool help;
	}
}
