using System;
using Microsoft.Win32;
using OpenAccess;
using OpenAccess.Exceptions;
using Xunit;

namespace Tests.Runtime
{
    /// <summary>
    /// A user program asks OpenAccess.Util.License.Verify for the licence; the runtime's
    /// licence manager reads the registered key as the enhancer and VLicense do and refuses every
    /// key it cannot verify (none can be made here).
    /// </summary>
    public class LicenseVerifyTests
    {
        const string Key = @"Software\Renvizo\OpenAccess";

        /// <summary>Verify with the given key registered (null: none); the key before is put back.</summary>
        static LicensingException VerifyWith(string license)
        {
            object before;
            using (RegistryKey hk = Registry.LocalMachine.CreateSubKey(Key))
            {
                before = hk.GetValue("License");
                if (license == null)
                    hk.DeleteValue("License", false);
                else
                    hk.SetValue("License", license);
            }
            try
            {
                return Assert.Throws<LicensingException>(() => OpenAccess.Util.License.Verify());
            }
            finally
            {
                using (RegistryKey hk = Registry.LocalMachine.CreateSubKey(Key))
                {
                    if (before == null)
                        hk.DeleteValue("License", false);
                    else
                        hk.SetValue("License", before);
                }
            }
        }

        [Fact]
        public void VerifyRefusesWhenNoLicenceIsRegistered()
        {
            LicensingException e = VerifyWith(null);
            Assert.StartsWith("No license for OpenAccess found.", e.Message);
            Assert.Equal(OpenAccessException.Failure.LicensingNotValid, e.Reason);
        }

        [Fact]
        public void VerifyRefusesAKeyOfTheWrongLengthAndOneThatDoesNotVerify()
        {
            Assert.StartsWith("The license for OpenAccess is not valid.", VerifyWith("0123456789ABCDEF").Message);
            // the length of a licence string, signed by no one
            string unsigned = "0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF";
            Assert.StartsWith("The license for OpenAccess is not valid.", VerifyWith(unsigned).Message);
        }
    }
}
