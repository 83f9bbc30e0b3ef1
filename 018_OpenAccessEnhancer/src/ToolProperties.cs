/*
 * Holds the command-line options that ArgumentParser fills in for the console front end. Each
 * property with an ArgumentAttribute describes one option, with its help text and, where given, a
 * value-kind label. Verbose and VerboseMode share one counter: VerboseMode sets it directly, and
 * Verbose reads true whenever it is nonzero. Dump is internal and carries no ArgumentAttribute,
 * unlike the others.
 */
namespace OpenAccess.Enhancer {
   using System;
   using System.Collections;
   using OpenAccess.SPI.Util;

   class ToolProperties {

      [ArgumentAttribute("The assembly with [Persistent] classes", "filename")]
      public String Assembly {
         get {
            return assemblyFileName;
         }
         set {
            assemblyFileName = value;
         }
      }

      [ArgumentAttribute("The configuration file name", "filename")]
      public String Config {
         get {
            return conf;
         }
         set {
            conf = value;
         }
      }

      [ArgumentAttribute("Run this tool in debug mode (default: false)")]
      public bool Debug {
         get {
            return debug;
         }
         set {
            debug = value;
         }
      }

      [ArgumentAttribute("Be more verbose (default: false)")]
      public bool Verbose {
         get {
            return verbose != 0;
         }
         // Each true assignment adds one and a false assignment resets to 0. So two true sets give
         // VerboseMode 2, and a later false gives 0.
         set {
            if(value)
               verbose++;
            else
               verbose = 0;
         }
      }

      [ArgumentAttribute("Verbose mode (default: 0)")]
      public int VerboseMode {
         get {
            return verbose;
         }
         set {
            verbose = value;
         }
      }

      internal bool Dump {
         get {
            return dump;
         }
         set {
            dump = value;
         }
      }

      [ArgumentAttribute("List of referenced assemblies", "filelist")]
      public System.Collections.ArrayList Reference {
         get {
            return referencedAssemblies;
         }
         set {
            referencedAssemblies = value;
         }
      }

      // private member variables:
      String assemblyFileName;
      String conf;
      int verbose = 0;
      bool debug = false;
      bool dump = false;
      /// <summary>
      /// Starts as an empty list rather than null, so Reference is non-null unless a caller assigns
      /// null.
      /// </summary>
      ArrayList referencedAssemblies = new ArrayList();
   }
}
