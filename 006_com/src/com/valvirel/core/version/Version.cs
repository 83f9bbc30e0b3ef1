using System;
using java.util;
namespace com.valvirel.core.version
{
	public class Version
	{
		/// <summary>
		/// Never assigned here, so getBuildDate returns null.
		/// </summary>
		private static readonly Date BUILD_DATE;
		private const String MAJOR_NUMBER = "7.0.1";
		private const String MINOR_NUMBER = "2";
		private const String PATCH_NUMBER = "0";
		private const String BUILD_NUMBER = "";
		private const String BUILD_MACHINE = "build01.example";
		private const String BUILD_JDK = "Java(TM) 2 Runtime Environment, Standard Edition 1.4.0-b92";
		/// <summary>Returns the global OpenAccess.RT version.</summary>
		public static Version get()
		{
			return version;
		}

		/// <summary>Returns the OpenAccess.RT major version number.</summary>
		public virtual String getMajorNumber()
		{
			return MAJOR_NUMBER;
		}

		/// <summary>Returns the OpenAccess.RT minor version number.</summary>
		public virtual String getMinorNumber()
		{
			return MINOR_NUMBER;
		}

		/// <summary>Returns the OpenAccess.RT patch version number.</summary>
		public virtual String getPatchNumber()
		{
			return PATCH_NUMBER;
		}

		/// <summary>Returns the OpenAccess.RT build version number.</summary>
		public virtual String getBuildNumber()
		{
			return BUILD_NUMBER;
		}

		/// <summary>Returns the OpenAccess.RT release build date.</summary>
		public virtual Date getBuildDate()
		{
			return BUILD_DATE;
		}

		/// <summary>Returns the machine name used to perform the release build.</summary>
		public virtual String getBuildMachine()
		{
			return BUILD_MACHINE;
		}

		/// <summary>Returns java version used to compile code</summary>
		public virtual String getBuildJDK()
		{
			return BUILD_JDK;
		}

		/// <summary>Returns the OpenAccess.RT version number as a single string.</summary>
		public virtual String getNumber()
		{
			return getMajorNumber() + "." + getMinorNumber();
		}

		public override String ToString()
		{
			return "Version :" + getNumber() +
				"\n Patch: " + getPatchNumber() +
				"\nBuild: " + getBuildDate() +
				"\nDate: " + getBuildDate() +
				"\n Machine: " + getBuildMachine();
		}

		/// <summary>
		/// Declared last but created in the static initializer before get() can be called.
		/// </summary>
		private static Version version = new Version();

	}
}
