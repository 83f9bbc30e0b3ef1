using System;
using Microsoft.Win32;
using com.valvirel.core.common;

namespace com.valvirel.core.jdo.license
{
	/// <summary>
	/// The licence the runtime works under. It is read as the enhancer reads it: the "License"
	/// value under HKEY_LOCAL_MACHINE\Software\Renvizo\OpenAccess, a 96 character string checked
	/// by OpenAccess.SPI.License. A licence that is missing, does not verify or has expired
	/// (SDK licences do not expire) is refused; none is made here.
	/// </summary>
	public sealed class LicenseManager
	{
		private const String REGISTRY_KEY = @"Software\Renvizo\OpenAccess";
		private const String REGISTRY_VALUE = "License";

		private static LicenseManager instance;

		private readonly OpenAccess.SPI.License license;
		private readonly String problem;

		private LicenseManager()
		{
			String licString = null;
			try
			{
				using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(REGISTRY_KEY, false))
				{
					if (hk != null)
					{
						licString = hk.GetValue(REGISTRY_VALUE, "") as String;
					}
				}
			}
			catch (System.Security.SecurityException e)
			{
				problem = "The license can not be read: " + e.Message;
				return;
			}
			if (licString == null || licString.Length == 0)
			{
				problem = "No license for OpenAccess found.";
				return;
			}
			if (licString.Length != 96)
			{
				problem = "The license for OpenAccess is not valid.";
				return;
			}
			OpenAccess.SPI.License l;
			try
			{
				l = OpenAccess.SPI.License.From(licString);
			}
			catch (System.Exception e)
			{
				problem = "The license for OpenAccess can not be verified: " + e.Message;
				return;
			}
			if (l == null || !l.Valid)
			{
				problem = "The license for OpenAccess is not valid.";
				return;
			}
			if (l.Terminates < DateTime.Now && !l.SDK)
			{
				problem = "Your license for OpenAccess has expired.";
				return;
			}
			license = l;
		}

		/// <summary>The licence manager; the licence is read on first use.</summary>
		public static LicenseManager get()
		{
			lock (typeof(LicenseManager))
			{
				if (instance == null)
				{
					instance = new LicenseManager();
				}
				return instance;
			}
		}

		/// <summary>Forgets the licence read, so that the next get() reads it again.</summary>
		public static void reset()
		{
			lock (typeof(LicenseManager))
			{
				instance = null;
			}
		}

		/// <summary>The licence as text; throws if there is no valid licence.</summary>
		public String getLicense()
		{
			if (license == null)
			{
				throw BindingSupportImpl.getInstance().license(problem + "\nPlease go to http://www.renvizo.example to obtain a valid license.", null);
			}
			return license.Content;
		}

		/// <summary>Cache listeners (clustering) need a valid licence that is not an
		/// evaluation licence.</summary>
		public bool isCacheListenerEnabled()
		{
			return license != null && !license.Temp;
		}
	}
}
