/*
 * Holds the settings of a reverse-engineering run: the database connection, the input and output
 * files, and options for the generated classes. Each setting is a field with its default in the
 * initializer. Each is exposed through a property tagged with an Argument attribute that carries
 * help text and, for most settings, a switch name. Static helpers supply the backend and driver
 * choices. Two ArrayLists of classes are stored and handed back without being examined.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
  
  using System;
  using System.Collections;
  using ZenreTra.Sdk.Addin.Core;
  using System.Runtime.InteropServices;

  using OpenAccess.SPI.Util;

  /// <summary>
  /// The fixed Guid gives the class a stable COM identity through System.Runtime.InteropServices.
  /// </summary>
  [Guid("0A802255-6393-4b0d-A249-D9DAFE8F44A0")]
  public class ReverseProperties
  {

    private string driver;
    private string user;
    private string password;
    /// <summary>
    /// Fields without initializers (driver, user, password, connectionParams, base, inFile,
    /// outFile, nameSpace) start as null. By contrast, props, sourceDir and templateDir start as
    /// empty strings.
    /// </summary>
    private bool integratedSecurity=false;
    private string connectionParams;
    private string @base;
    private string inFile;
    private string outFile;
    private string nameSpace;
    private bool help=false;
    private bool debug=false;
    /// <summary>
    /// The backend, server, lang, mapping and gui defaults agree with the defaults named in the
    /// help texts below.
    /// </summary>
    private string backend = "mssql";
    private string props = "";
    private string server = "localhost";
    private string sourceDir = "";
    private string templateDir = "";
    private string lang = "cs";
    private string mapping = "mapping.config";
    private bool gui = true;

    /// <summary>
    /// Help passes an empty switch name, while Debug and Gui pass help text only.
    /// </summary>
    [Argument("Display this help", "")]
    public bool Help { get { return help; } set { help = value; } }
    [Argument("Run this tool in debug mode")] 
    public bool Debug { get { return debug; } set { debug = value; } }

      [Argument("The database backend (default: mssql)", "backend")] 
      public string Backend { get { return backend; } set { backend = value; } }
    [Argument("The driver used for the backend", "driver")] 
    public string Driver { get { return driver; } set { driver = value; } }
    [Argument("The database user name", "user")] 
    public string User { get { return user; } set { user = value; } }
    [Argument("The database server (default: localhost)", "server")] 
    public string Server { get { return server; } set { server = value; } }
    [Argument("The database user password", "password")] 
    public string Password { get {return password; } set { password = value; } }
    [Argument("Integrated security mode", "integratedSecurity")] 
    public bool IntegratedSecurity { get { return integratedSecurity; } set { integratedSecurity = value; } }
    [Argument("Additional pass-through connection arguments", "connectionParams")] 
    public string ConnectionParams { get { return connectionParams; } set { connectionParams = value; } }
      [Argument("The name of the database to be reverse-engineered", "base")]
      public string Base { get { return @base; } set { @base = value; } }
    [Argument("The database connection properties (default: empty)", "props")] 
    public string Props { get { return props; } set { props = value; } }

    /// <summary>
    /// The properties In and Out differ in name from their fields; their switch names follow the
    /// fields, inFile and outFile.
    /// </summary>
    [Argument("The input xml file. Instead of a database, the output xml file of a previous VReverse run can be used to restart the code generation (default: empty)", "inFile")] 
    public string In { get { return inFile; } set { inFile = value; } }
    [Argument("The output xml file containing a summary of the reverse engineering process (default: <base>.xml)", "outFile")] 
    public string Out { get { return outFile; } set { outFile = value; } }
      
    [Argument("The source directory of the generated persistent classes (default: .)", "sourceDir")] 
    public string SourceDir { get { return sourceDir; } set { sourceDir = value; } }
    [Argument("The template directory (default: .)", "templateDir")] 
    public string TemplateDir { get { return templateDir; } set { templateDir = value; } }
      [Argument("The programming language of the generated persistent classes (default: cs, allowed values: cs,vb)", "lang")]
      public string Lang { get { return lang; } set { lang = value; } }
    [Argument("The name of the generated mapping file (default: mapping.config)", "mapping")]
    public string Mapping { get { return mapping; } set { mapping = value; } }
    [Argument("The namespace to be used (default: <NameOfBase>.model)", "nameSpace")] 
    public string Namespace { get { return nameSpace; } set { nameSpace = value; } }
    [Argument("Specifies whether interactive mode should be used (default: +)")] 
    public bool Gui { get { return gui; } set { gui = value; } }

    /// <summary>
    /// Appends the subfolder with a backslash separator, so a templates directory &lt;templates&gt;
    /// yields &lt;templates&gt;\PCClassGeneration.
    /// </summary>
    public static string GetProductTemplateDir()
    {
      return ProjectEnabler.GetTemplatesDir() + "\\PCClassGeneration";
    }

    public static string[] BackendPickList
    {
      get
      {
        // Skips the first two BackendKinds entries: with five kinds the result has three, copied
        // from indexes 2 to 4. Fewer than two kinds gives a negative array size and throws.
        string[] result = new string[AddinDefs.BackendKinds.Length - 2];
        for(int i = 0; i< AddinDefs.BackendKinds.Length - 2; i++)
          result[i] = AddinDefs.BackendKinds[i + 2];

        return result;
      }
    }

    /// <summary>
    /// The comparison is exact and case-sensitive. Any backend other than mssql, oracle or mysql,
    /// null included, yields null, so callers must check the result before use.
    /// </summary>
    public static string[] GetDriverPickList(string backend)
    {
      string[] result = null;
      if(backend == "mssql")
      {
        result = new string[2];
        result[0] = "genericADO2";
        result[1] = "ntds";
      }
      if(backend == "oracle")
      {
        result = new string[2];
        result[0] = "genericADO2";
        result[1] = "odp";
      }
      if(backend == "mysql")
      {
        result = new string[1];
        result[0] = "genericADO2";
      }
      return result;
    }

    /// <summary>
    /// These two lists are only stored and returned. The class neither creates, copies nor inspects
    /// them, so callers share the same instances.
    /// </summary>
    internal ArrayList InitialClasses
    {
      get
      {
        return initialClasses;
      }
      set
      {
        this.initialClasses = value;
      }
    }

    internal ArrayList MappedClasses
    {
      get
      {
        return mappedClasses;
      }
      set
      {
        this.mappedClasses = value;
      }
    }

    private ArrayList initialClasses;

    private ArrayList mappedClasses;
  }
}
