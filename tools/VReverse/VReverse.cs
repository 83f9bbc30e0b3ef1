namespace Renvizo.Tools
{
	using System;
	using OpenAccess.SPI.Util;
	using OpenAccess.Sdk.Addin.UserControls.Voa.Reverse;
	using System.IO;

	/// <summary>
	/// The reverse engineering tool: reads a database schema (or the settings file of an earlier
	/// run) and writes persistent classes, their mapping and the settings.
	/// </summary>
	internal class VReverse
	{
		private ReverseProperties toolProps =
			new ReverseProperties();

		private ArgumentParser argParser = new ArgumentParser();
		private TextWriter outStream = System.Console.Out;
		private TextWriter errStream = System.Console.Error;

		private const string UsageStringHead = "\nUsage: VReverse [options]";

		/// <summary>
		/// The Windows Forms dialogs of the interactive mode need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			return new VReverse().Run(args);
		}

		/// <summary>
		/// Returns 1 on bad arguments or, outside debug mode, on a failed run; otherwise 0.
		/// </summary>
		private int Run(string[] args)
		{
			argParser.AddArguments("General options:", toolProps.GetType());

			ShowStartupMessage();

			try
			{
				ScanArgs(args);
			}
			catch (ArgumentException e)
			{
				errStream.WriteLine("\nError: " + e.Message);
				PrintUsage();
				return 1;
			}

			int ret = 0;

			if (toolProps.Debug)
			{
				ret = RunCommand();
			}
			else
			{
				ret = RunCommandWithCatch();
			}

			return ret;
		}

		private int RunCommandWithCatch()
		{
			try
			{
				RunCommand();
			}
			catch (Exception e)
			{
				errStream.WriteLine("\nError: " + e.Message);
				return 1;
			}

			return 0;
		}

		private int RunCommand()
		{
			if (!toolProps.Help)
			{
				ReverseEngineering.Run(toolProps);
			}
			else
			{
				PrintUsage();
			}
			return 0;
		}

		private void ShowStartupMessage()
		{
			System.Version ver =
				typeof (VReverse).Assembly.GetName().Version;
			outStream.WriteLine("OpenAccess .NET," +
				" Version " + ver);
			outStream.WriteLine("Copyright (C) 1996-2006 Renvizo");
		}

		private void PrintUsage()
		{
			outStream.WriteLine(UsageStringHead);
			string argUsageStr = argParser.GetUsageText();
			outStream.WriteLine(argUsageStr);
		}

		private void ScanArgs(string[] args)
		{
			object[] argObjs = new object[1];
			argObjs[0] = toolProps;
			argParser.Parse(args, argObjs);
		}
	}
}
