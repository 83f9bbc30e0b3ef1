using System;
using com.ms.vjsharp.lang;

namespace OpenAccess.RT.sql
{
	public partial class DriverManager
	{
		/// <summary>
		/// Loads the drivers named in the "jdbc.drivers" system property (names separated by ':').
		/// Loading a driver class runs its static initializer, which registers it; a driver that
		/// fails to load is logged and skipped.
		/// </summary>
		private static void loadInitialDrivers()
		{
			string drivers;
			try
			{
				drivers = java.lang.System.getProperty("jdbc.drivers");
			}
			catch (java.lang.SecurityException)
			{
				drivers = null;
			}
			println("DriverManager.initialize: jdbc.drivers = " + drivers);
			if (drivers == null)
			{
				return;
			}
			while (drivers.Length != 0)
			{
				int x = drivers.IndexOf(':');
				string driver;
				if (x < 0)
				{
					driver = drivers;
					drivers = "";
				}
				else
				{
					driver = drivers.Substring(0, x);
					drivers = drivers.Substring(x + 1);
				}
				if (driver.Length == 0)
				{
					continue;
				}
				try
				{
					println("DriverManager.Initialize: loading " + driver);
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(ClassHelper.forName(driver).ToType().TypeHandle);
				}
				catch (System.Exception ex)
				{
					println("DriverManager.Initialize: load failed: " + ex);
				}
			}
		}

		/// <summary>
		/// The class a caller sees under the given name, or null when it cannot load it. Classes come
		/// from ClassHelper's cache, so the same name always gives the same object and registered
		/// drivers compare by reference.
		/// </summary>
		private static OpenAccess.Reflect.Class getCallerClass(java.lang.ClassLoader callerClassLoader, string driverClassName)
		{
			try
			{
				return ClassHelper.forName(driverClassName);
			}
			catch (System.Exception)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// A registered driver together with its class, as DriverManager keeps it.
	/// </summary>
	class DriverInfo
	{
		internal Driver driver;
		internal OpenAccess.Reflect.Class driverClass;
		internal string driverClassName;

		public override string ToString()
		{
			return "driver[className=" + driverClassName + "," + ObjectImpl.jloToString(driver) + "]";
		}
	}
}
