using System;
using System.IO;
using Microsoft.Win32;
using OpenAccess.SPI.Util;
using OpenAccess.Sdk.Addin.UserControls.Voa.License;
using Xunit;

namespace Tests.License
{
    /// <summary>
    /// The licence tool's options and its registration, which stores only a key that the
    /// licence check verifies.
    /// </summary>
    public class LicenseToolTests
    {
        static string RegisteredLicense()
        {
            using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(@"Software\Renvizo\OpenAccess", false))
            {
                return hk == null ? null : (string) hk.GetValue("License");
            }
        }

        [Fact]
        public void RegisterRefusesAKeyThatDoesNotVerify()
        {
            string file = Path.GetTempFileName();
            // the length of a licence string, but signed by no one
            File.WriteAllText(file, "0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF\n");
            string before = RegisteredLicense();
            try
            {
                LicenseProperties props = new LicenseProperties();
                props.Register = true;
                props.InputFile = file;
                props.Gui = false;
                ArgumentException e = Assert.Throws<ArgumentException>(() => LicenseHandler.Run(props));
                Assert.Equal("The license key could not be verified. No license has been registered.", e.Message);
                Assert.Equal(before, RegisteredLicense());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ParserSetsTheLicenseOptionsAndRejectsAnUnknownOne()
        {
            ArgumentParser parser = new ArgumentParser();
            parser.AddArguments("General options:", typeof(LicenseProperties));
            LicenseProperties props = new LicenseProperties();
            parser.Parse(new string[] { "-register", "/inputFile:key.txt", "-gui-" }, new object[] { props });
            Assert.True(props.Register);
            Assert.Equal("key.txt", props.InputFile);
            Assert.False(props.Gui);

            ArgumentException e = Assert.Throws<ArgumentException>(
                () => parser.Parse(new string[] { "-bogus" }, new object[] { props }));
            Assert.Equal("-bogus", e.ParamName);
            Assert.Contains("-inputFile:<filename>", parser.GetUsageText());
        }
    }
}
