/*
 * Parses command-line options into a license-properties object and adjusts them. It then either
 * prints usage or passes the properties to LicenseHandler.Run. A parse error prints its message
 * and the usage text and returns 1.
 */
namespace Renvizo.Tools
{
	using System;
	using OpenAccess.SPI.Util;
	using OpenAccess.Sdk.Addin.UserControls.Voa.License;
	using System.IO;
	

	internal class VLicense
	{
		private LicenseProperties toolProps =
			new LicenseProperties();

		private ArgumentParser argParser = new ArgumentParser();
		private TextWriter outStream = System.Console.Out;
		private TextWriter errStream = System.Console.Error;

		private const string UsageStringHead = "\nUsage: VLicense [options]";

		[STAThread]
		static int Main(string[] args)
		{
			return new VLicense().Run(args);
		}

		private int Run(string[] args)
		{
			// Options are registered from the properties type before ScanArgs runs, so the parser
			// can recognise them and list them in the usage text.
			argParser.AddArguments("General options:", toolProps.GetType());

			ShowStartupMessage();
	
			try
			{
				ScanArgs(args);
				CheckArgs();
			} 
			catch (ArgumentException e)
			{
				errStream.WriteLine("\nError: " + e.Message);
                PrintUsage();
				return 1;
			}

			int ret = 0;

			

			// With Debug set, exceptions escape unhandled; otherwise they become a printed message
			// and exit code 1.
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

		private void CheckArgs()
		{
			// Registering without an input file switches to the GUI.
			if (toolProps.Register && toolProps.InputFile == null ) 
				toolProps.Gui = true;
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
				LicenseHandler.Run(toolProps);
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
				typeof (VLicense).Assembly.GetName().Version;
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
			// Parse takes an array of targets; toolProps is the only one, and CheckArgs and
			// RunCommand read it afterwards.
			object[] argObjs = new object[1];
			argObjs[0] = toolProps;
			argParser.Parse(args, argObjs);
		}
	}
}
