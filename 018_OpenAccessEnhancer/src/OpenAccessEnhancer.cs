/*
 * MSBuild task that enhances each assembly listed in Assembly. Execute logs a banner (and a help
 * list if asked) and resolves the reference list. That list is the direct References plus the
 * "Build" outputs of building each ProjectReference, each turned into an absolute path by
 * MakeAbsolutePath. The resolved paths are written back into References as an output and passed to
 * the SDK enhancer for every input assembly. The enhancer's results are logged as errors, messages
 * or warnings, and the task succeeds only when no error was counted.
 */
namespace OpenAccess.Enhancer {
  using System;
  using System.IO;
  using System.Collections;
  using System.Diagnostics;
  using System.Reflection;
  using Microsoft.Build.Framework;
  using Microsoft.Build.Utilities;
  using OpenAccess.Sdk.Enhancer;
  using ZenreTra.Sdk.Enhancer;

/// <summary>
/** OpenAccessEnhancer
    
Summary: 
   Assembly - the core. Enhances named assembly. Normally a single input item, but multiple is technically allowed
              but probably not reasonable.
   Config - optional configuration for use with the Assembly.
   FWPath - optional - only needed if unqualified referenced assemblies that are in the .Net framework (mscorlib, system, etc.)
                cannot be found by the standard MSBuild implementation
  */
// </summary>
  public class OpenAccessEnhancer : Task {
    /// <summary>
    /// OpenAccessEnhancer
    /// </summary>
    public OpenAccessEnhancer() {
      // The default framework directory is the folder holding the assembly that defines int; going
      // through the FWPath setter adds the trailing separator.
      FWPath = GetPathOf(typeof(int).Assembly);
    }

    static bool printMeta = false;

    /// <summary>
    /// Returns the filename unchanged when the file exists and loads as an assembly, else null. A
    /// successful probe leaves that assembly loaded in the current domain.
    /// </summary>
    static string GetAssemblyName(string filename) {
      try {
        if (!File.Exists(filename))
          return null;
        System.Reflection.Assembly.LoadFrom(filename);
        return filename;
      }
      catch(Exception) {
        return null;
      }
    } // GetAssemblyName


    string MakeAbsolutePath(ITaskItem i) {
      // Given a TaskItem referring to an assembly
      // try hard to get the right absolutely specified assembly filename

      string fname = i.ItemSpec;  // usually just filename.
      if (dbg && printMeta) {
        this.Log.LogMessage(MessageImportance.Normal, "*****" + fname + "<<<");
        foreach(string s in i.MetadataNames) {
          string t = String.Concat("", s, "=", i.GetMetadata(s));
          this.Log.LogMessage(MessageImportance.Normal, t);
        }
      }

      if (!File.Exists(fname)) {
        // try metadata
        string t;
        t = i.GetMetadata("HintPath");  // e.g. HintPath = c:\FW\NetFW-2.0.50703\System.dll
        if (t !=null && t.Length > 0) { 
          if (File.Exists(t)) {
            fname = t;
          }
        }
      }

      if (!File.Exists(fname)) {
        // FIND the file (which may reside in the .Net Framework
        // Identity = System.Xml, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089, processorArchitecture=MSIL
        string t = i.GetMetadata("Identity");
        if (t !=null && t.Length > 0) { 
          string spv = i.GetMetadata("SpecificVersion");
          bool withversion = false;
          // A SpecificVersion value that Boolean.Parse rejects leaves withversion false.
          if (spv != null && spv.Length>0) { 
            try { withversion = Boolean.Parse(spv); }
            catch(Exception) {}
          }
          if (withversion) {
            // the filename is probably just as Identity
            fname = fwpath + t;
          } else {
            // The test x > 0 means an Identity without ", Version=", or one starting with it, is
            // used whole.
            int x = t.IndexOf(", Version=");
            if (x > 0) {
              t = t.Substring(0,x);
            }
            fname = fwpath + t;
          }
          fname = Path.GetFullPath(fname);
          // now see if there is a .dll version of that name
          string Fname = GetAssemblyName(fname);
          if (Fname != null && Fname.Length > 0) { 
            fname = Fname; // found something good
          } else {
            // try .dll extension
            string dllfname = fname + ".dll";
            Fname = GetAssemblyName(dllfname);
            if (Fname != null && Fname.Length > 0) { 
              fname = Fname;
            } // otherwise just leave the name as it was, till later
          }
        }
      }
      // GetFullPath resolves a still-relative name against the current directory.
      fname = Path.GetFullPath(fname); // give it an absolutely specified chance even it came from getpath
      if (dbg && printMeta) {
        this.Log.LogMessage(MessageImportance.Normal, ">>>>>" + fname);
      }
      return fname;
    }

    static string GetPathOf(Assembly ass) {
      // CodeBase is a URI string, so LocalPath turns it back into a file path before taking its
      // directory.
      return Path.GetDirectoryName(new Uri(ass.CodeBase).LocalPath);
    }

    /// <summary>
    /// Returns absolute path strings, or null after logging an error when a project fails. Direct
    /// references are added without a duplicate check, while project outputs are skipped if already
    /// present.
    /// </summary>
    ArrayList referencedAssemblies() {
      ArrayList tmp = new ArrayList();
      if (references != null) {
        foreach(ITaskItem i in references) {
          tmp.Add(MakeAbsolutePath(i));
        }
      }
      if (projrefs == null) {
        return tmp;
      }
      IBuildEngine e = BuildEngine;
      IDictionary targetOutputs = new Hashtable();
      IDictionary undefinedProperties = new Hashtable();
      foreach(ITaskItem i in projrefs) {
        if (e == null) {
          this.Log.LogError("BuildEngine not accessible");
          return null;
        }
        string projpath = i.ItemSpec;
        // In IBuildEngine.BuildProjectFile the third argument is global properties and the fourth
        // receives target outputs keyed by target name. So undefinedProperties collects the
        // outputs, and its "Build" entry holds the built items. An empty result after a successful
        // build is treated as a failure.
        if (e.BuildProjectFile(projpath, null, targetOutputs, undefinedProperties)) {
          if (undefinedProperties.Count == 0) {
            this.Log.LogError("BuildProjectFile did not say what it did.");
            return null;
          }
          ITaskItem[] oui = (ITaskItem[])undefinedProperties["Build"];
          if (oui == null) {
            this.Log.LogWarning("Build metadata not given");
          } else {
            foreach(ITaskItem j in oui) {
              string attempt = MakeAbsolutePath(j);
              if (!tmp.Contains(attempt)) {
                tmp.Add(attempt);
              }
            }
          }
        } else { 
          this.Log.LogError("SubProject "+projpath+" failed to build.");
          return null;
        }
        // Both dictionaries are cleared so the next project's results are not mixed with this
        // one's.
        undefinedProperties.Clear();
        targetOutputs.Clear();
      }
      return tmp;
    }

    bool help = false;

    public bool Help {
      get {
        return help;
      }
      set { 
        help = value;
      }
    }
    // core
    ITaskItem[] toprocess;

    [Required]
    public ITaskItem[] Assembly {
      get { return toprocess; }
      set { toprocess = value; }
    }

    ITaskItem config = null;

    /// <summary>
    /// Never returns null: an empty TaskItem stands in when unset, which lets Execute read
    /// Config.ItemSpec without a check.
    /// </summary>
    public ITaskItem Config {
      get {
        if (config != null)
          return config; 
        return new TaskItem();
      }
      set { config = value; }
    }

    bool dbg = false;

    public bool Debug {
      get { return dbg; }
      set { dbg = value; }
    }

    int verbose = 0;

    public int VerboseMode {
      get { return verbose; }
      set { verbose = value; }
    }

    ITaskItem[] references;

    [Output]
    public ITaskItem[] References {
      get { return references; }
      set { references = value; }
    }

    ITaskItem[] projrefs;

    public ITaskItem[] ProjectReferences {
      get { return projrefs; }
      set { projrefs = value; }
    }

    string fwpath;

    public string FWPath {
      get { return fwpath; }
      set { 
        fwpath = value;
        // Guarantees a trailing separator, so fwpath + name in MakeAbsolutePath forms a path
        // inside that directory.
        if (!fwpath.EndsWith("\\") && !fwpath.EndsWith("/")) {
          fwpath += Path.DirectorySeparatorChar;
        }
      }
    }

    string versionInfo;

    /// <summary>
    /// Only filled once Execute has run.
    /// </summary>
    [Output]
    public string Version {
      get { return versionInfo; }
    }

    public override bool Execute() {
      // A verbose level above 90 with Debug on logs the current directory and breaks into an
      // attached or newly prompted debugger.
      if (verbose > 90 /*dump*/ && dbg) {
        this.Log.LogMessage(MessageImportance.High, Directory.GetCurrentDirectory());
        Debugger.Break();
      }
      System.Version version = typeof(MainClass).Assembly.GetName().Version;
      versionInfo = version.ToString();
      string greeting = "OpenAccess .NET Enhancer, Version " + versionInfo+ ", Copyright (C) 1996-2006 Renvizo";
      this.Log.LogMessage(MessageImportance.High,
        greeting);
      // Help only lists the parameters; execution continues afterwards.
      if (Help) {
        this.Log.LogMessage(MessageImportance.Normal, "OpenAccessEnhancer task help");
        this.Log.LogMessage(MessageImportance.Normal, "  Assembly=filename");
        this.Log.LogMessage(MessageImportance.Normal, "  Config=filename");
        this.Log.LogMessage(MessageImportance.Normal, "  Debug=boolean");
        this.Log.LogMessage(MessageImportance.Normal, "  VerboseMode=integer");
        this.Log.LogMessage(MessageImportance.Normal, "  References=filenames");
        this.Log.LogMessage(MessageImportance.Normal, "  FWPath=fwdirectory");
      }
      if (toprocess == null || toprocess.Length == 0) {
        this.Log.LogError("Assembly file name not specified.");
        return false;
      }

      ArrayList refs = referencedAssemblies();
      if (refs == null) {
        return false;
      }

      // The resolved absolute paths replace the References input, so the build sees them through
      // this [Output] property.
      references = new ITaskItem[refs.Count];
      int stop = 0;
      foreach(string s in refs) {
        references[stop++] = new TaskItem(s);
      }

      ZenreTra.Sdk.Enhancer.Enhancer.SetDebug(Debug);

      int errorCount = 0;
      foreach(ITaskItem i in toprocess) {
        try {
          // Every assembly is run separately with the same Config and reference list. An exception
          // counts as one error and the loop continues with the next assembly.
          ArrayList l = OpenAccess.Sdk.Enhancer.Enhancer.Run(i.ItemSpec, Config.ItemSpec, VerboseMode, false, true, false, refs);
          if (l != null) {
            foreach (EnhancerError e in l) {
               if(e.IsError) {
                  ++errorCount;
                  this.Log.LogError(e.ToString());
               } else if(e.IsInfo) { 
                  this.Log.LogMessage(MessageImportance.Normal, e.ToString());
               } else {
                  this.Log.LogWarning(e.ToString());
               }
            }
          }
        }
        catch(Exception e) {
          ++errorCount;
          this.Log.LogError(e.ToString());
        }
      }
      return errorCount == 0;
    }
  }
}
