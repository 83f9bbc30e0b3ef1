/*
 * Console front end that fills a ToolProperties object from the command line and hands it to the
 * SDK enhancer. Main must register the ToolProperties options with the shared ArgumentParser
 * before ScanArgs parses, because the parser only knows the options it was given. On a parse
 * error, or when no assembly was named, it prints usage and exits with 1. Otherwise it exits with
 * whatever the enhancer's console run returns.
 */
namespace OpenAccess.Enhancer {
   using System;
   using System.IO;
   using SPI.Util;
   using ZenreTra.Sdk.Enhancer;
   using OpenAccess.Sdk.Enhancer;
   // Enhancer front end. 
   // The command line options are described by the ToolProperties class.
   internal class MainClass {

      private static TextWriter outStream = Console.Out;
      private static TextWriter errStream = Console.Error;
      private static ArgumentParser argParser = new ArgumentParser();
      private static ToolProperties toolProps = new ToolProperties();
      private static int verbose = 1;

      /// <summary>
      /// main enhancer function.
      /// </summary>
      [STAThread]
      static int Main(String[] args) {
         // Allow the user to specify various options:
         argParser.AddArguments("Options:", toolProps.GetType());

         ShowStartupMessage();
         if(!ScanArgs(args)) {
            PrintUsage();
            return 1;
         }

         if (toolProps.Assembly == null) {
            outStream.WriteLine("\nPlease specify assembly-file-name with '-assembly:<filename>'");
            PrintUsage();
            return 1;
         }

         // The Debug flag is pushed into the SDK before the run, and the same flag is passed
         // negated as the fifth argument of ConsoleRun.
         ZenreTra.Sdk.Enhancer.Enhancer.SetDebug(toolProps.Debug);
         return OpenAccess.Sdk.Enhancer.Enhancer.ConsoleRun(toolProps.Assembly, toolProps.Config, toolProps.VerboseMode, toolProps.Dump, !toolProps.Debug, toolProps.Reference);
      }


      static void ShowStartupMessage() {
         Version version = typeof(MainClass).Assembly.GetName().Version;
         outStream.WriteLine("OpenAccess .NET Enhancer, Version " + version);
         outStream.WriteLine("Copyright (C) 1996-2006 Renvizo");
      }

      static void PrintUsage() {
         outStream.WriteLine("\nUsage: VEnhance [options]\n" +
            argParser.GetUsageText());
      }

      static bool ScanArgs(String[] args) {
         try {
            // Parse writes each matched option value into toolProps through its properties. Only
            // an ArgumentException becomes a false return; any other exception propagates out of
            // Main.
            argParser.Parse(args, new object[] { toolProps });
         }
         catch(ArgumentException e) {
            errStream.WriteLine("\nError: " + e.Message);
            verbose++;
            return false;
         }
         return true;
      }
  }
}
