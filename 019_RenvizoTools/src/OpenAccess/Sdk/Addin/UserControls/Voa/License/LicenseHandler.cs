namespace OpenAccess.Sdk.Addin.UserControls.Voa.License
{
  using System;
  using System.IO;
  using Microsoft.Win32;

  using OpenAccess.SPI;

  /// <summary>
  /// Shows the licence registered for OpenAccess and registers a new one. The licence lives in
  /// the registry value the enhancer reads (Enhancer.LicenseCheck); a key is stored only after
  /// License has verified it.
  /// </summary>
  public class LicenseHandler
  {
    internal const string LicenseKeyName = @"Software\Renvizo\OpenAccess";
    internal const string LicenseValueName = "License";

    /// <summary>
    /// With Gui the licence dialog does the work. Otherwise a licence read from the input file is
    /// registered first (a key that does not verify throws and nothing is stored), and then the
    /// registered licence is written to the console.
    /// </summary>
    public static void Run(LicenseProperties props)
    {
      if (props.Gui)
      {
        using (LicenseDialog dialog = new LicenseDialog(props))
        {
          dialog.ShowDialog();
        }
        return;
      }

      if (props.Register)
      {
        Register(ReadLicenseFile(props.InputFile));
        Console.Out.WriteLine("The license has been registered.");
      }
      Console.Out.WriteLine("License: " + Describe(GetRegisteredLicense()));
    }

    internal static string ReadLicenseFile(string fileName)
    {
      return File.ReadAllText(fileName).Trim();
    }

    /// <summary>
    /// License.From rejects a string of the wrong length and returns null for one whose
    /// signature does not verify; both, and an invalid licence, leave the registry untouched.
    /// </summary>
    internal static License Register(string licenseString)
    {
      License license = License.From(licenseString);
      if (license == null || !license.Valid)
        throw new ArgumentException("The license key could not be verified. No license has been registered.");
      using (RegistryKey hk = Registry.LocalMachine.CreateSubKey(LicenseKeyName))
      {
        hk.SetValue(LicenseValueName, license.ToString());
      }
      return license;
    }

    /// <summary>
    /// The empty string when no licence is registered.
    /// </summary>
    internal static string GetRegisteredLicense()
    {
      using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(LicenseKeyName, false))
      {
        if (hk == null)
          return "";
        return (string) hk.GetValue(LicenseValueName, "");
      }
    }

    internal static string Describe(string licenseString)
    {
      if (licenseString.Length == 0)
        return "No license registered.";
      License license = null;
      try
      {
        license = License.From(licenseString);
      }
      catch (ArgumentException)
      {
      }
      if (license == null)
        return "The registered license could not be verified.";
      return license.Content;
    }
  }
}
