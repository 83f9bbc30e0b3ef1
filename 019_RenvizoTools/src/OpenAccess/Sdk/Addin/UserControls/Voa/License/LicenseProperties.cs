namespace OpenAccess.Sdk.Addin.UserControls.Voa.License
{
  using System;

  using OpenAccess.SPI.Util;

  /// <summary>
  /// Options of the licence tool (VLicense) and of the add-in's licence information menu; the
  /// ArgumentParser fills the public [Argument] properties from the command line.
  /// </summary>
  public class LicenseProperties
  {
    private bool help = false;
    private bool debug = false;
    private bool register = false;
    private string inputFile;
    // Only the licence tool run as its own program starts on the console; elsewhere, as in the
    // add-in's License Info (an IDE shows no console), the licence dialog is the default.
    private bool gui = System.Reflection.Assembly.GetEntryAssembly() != typeof(LicenseProperties).Assembly;

    [Argument("Display this help", "")]
    public bool Help { get { return help; } set { help = value; } }
    [Argument("Run this tool in debug mode")]
    public bool Debug { get { return debug; } set { debug = value; } }
    [Argument("Register the license key read from the input file, or entered in the license dialog")]
    public bool Register { get { return register; } set { register = value; } }
    [Argument("The file holding the license key to be registered", "filename")]
    public string InputFile { get { return inputFile; } set { inputFile = value; } }
    /// <summary>
    /// Without Gui the registered licence is shown on the console.
    /// </summary>
    [Argument("Show the license dialog (default: -)")]
    public bool Gui { get { return gui; } set { gui = value; } }
  }
}
