/*
 * Static registry of Driver objects that hands out connections. registerDriver appends an entry
 * holding the driver and its class. getConnection, getDriver and getDrivers walk the entries in
 * registration order, skipping any whose class differs from what getCallerClass resolves through
 * the loader from getCallerClassLoader. The first registration or lookup runs initialize, which
 * loads the initial drivers once. Registration, lookup and logging lock on cd, and println writes
 * trace text only when a log writer was set through setLogWriter or setLogStream.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using com.ms.vjsharp.lang;
using java.lang;
using java.io;
using java.util;

namespace OpenAccess.RT.sql
{
	public partial class DriverManager
	{
		public static PrintWriter getLogWriter()
		{
			return logWriter;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void setLogWriter(PrintWriter out_Renamed)
		{
			// Setting a writer directly clears the stream, so getLogStream returns null afterward.
			logStream = null;
			logWriter = out_Renamed;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static Connection getConnection(string url, Properties info)
		{
			java.lang.ClassLoader callerCL;
			lock (cd)
			{
				callerCL = getCallerClassLoader();
				return getConnection(url, info, callerCL);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static Connection getConnection(string url, string user, string password)
		{
			lock (cd)
			{
				Properties info = new Properties();
				java.lang.ClassLoader callerCL = getCallerClassLoader();
				// Only a non-null user or password is added, so a null leaves that key absent from
				// the properties passed to the drivers.
				if (user != null)
				{
					info.put("user", user);
				}
				if (password != null)
				{
					info.put("password", password);
				}
				return getConnection(url, info, callerCL);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static Connection getConnection(string url)
		{
			lock (cd)
			{
				Properties info = new Properties();
				java.lang.ClassLoader callerCL = getCallerClassLoader();
				return getConnection(url, info, callerCL);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static Driver getDriver(string url)
		{
			lock (cd)
			{
				println("DriverManager.getDriver(\"" + url + "\")");
				if (!(initialized))
				{
					initialize();
				}
				java.lang.ClassLoader callerCL = getCallerClassLoader();
				for (int i = 0; i < drivers.size(); i++)
				{
					DriverInfo info = (DriverInfo)drivers.elementAt(i);
					// A class mismatch skips the entry, and an SQLException from acceptsURL is
					// swallowed so the next driver is still tried.
					if (getCallerClass(callerCL, info.driverClassName) != info.driverClass)
					{
						println("    skipping: " + (object) info);
						continue;
					}
					try
					{
						println("    trying " + (object)info);
						if (info.driver.acceptsURL(url))
						{
							println("getDriver returning " + (object)info);
							return info.driver;
						}
					}
					catch (SQLException)
					{
					}
				}
				println("getDriver: no suitable driver");
				// Reached when no entry accepts the url, including when no drivers are registered.
				throw new SQLException("No suitable driver", "08001");
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void registerDriver(Driver driver)
		{
			lock (cd)
			{
				if (!(initialized))
				{
					initialize();
				}
				DriverInfo info = new DriverInfo();
				info.driver = driver;
				// The class and its name are captured once at registration so that later lookups
				// can compare them with what the caller resolves.
				info.driverClass = ClassHelper.FromClass(ObjectImpl.getClass((object)driver));
				info.driverClassName = info.driverClass.getName();
				// Nothing checks for duplicates, so registering the same driver twice adds two
				// entries and deregisterDriver removes only the first.
				drivers.addElement(info);
				println("registerDriver: " + (object)info);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void deregisterDriver(Driver driver)
		{
			lock (cd)
			{
				java.lang.ClassLoader callerCL = getCallerClassLoader();
				println("DriverManager.deregisterDriver: " + (object) driver);
				DriverInfo aDriver = null;
				int i;
				for (i = 0; i < drivers.size(); i++)
				{
					aDriver = (DriverInfo)drivers.elementAt(i);
					if (aDriver.driver == driver)
					{
						break;
					}
				}
				// i reaches drivers.size() only when no entry holds this exact driver reference,
				// and the method then returns quietly; a match whose class differs throws
				// SecurityException and stays registered.
				if (i >= drivers.size())
				{
					println("    couldn't find driver to unload");
					return;
				}
				if (getCallerClass(callerCL, aDriver.driverClassName) != aDriver.driverClass)
				{
					throw new java.lang.SecurityException();
				}
				drivers.removeElementAt(i);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static Enumeration getDrivers()
		{
			lock (cd)
			{
				Vector result = new Vector();
				if (!(initialized))
				{
					initialize();
				}
				java.lang.ClassLoader callerCL = getCallerClassLoader();
				for (int i = 0; i < drivers.size(); i++)
				{
					DriverInfo aDriver = (DriverInfo)drivers.elementAt(i);
					if (getCallerClass(callerCL, aDriver.driverClassName) != aDriver.driverClass)
					{
						println("    skipping: " + (object)aDriver);
						continue;
					}
					result.addElement(aDriver.driver);
				}
				// The enumeration is over a fresh Vector, so later registrations or removals do
				// not change it.
				return result.elements();
			}
		}

		public static void setLoginTimeout(int seconds)
		{
			loginTimeout = seconds;
		}

		public static int getLoginTimeout()
		{
			return loginTimeout;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[Obsolete()]
		public static void setLogStream(PrintStream out_Renamed)
		{
			lock (cd)
			{
				logStream = out_Renamed;
				if (out_Renamed != null)
				{
					// The stream is wrapped in a new PrintWriter so println needs only one writer;
					// passing null clears both the stream and the writer.
					logWriter = new PrintWriter(out_Renamed);
				}
				else
				{
					logWriter = null;
				}
			}
		}

		[Obsolete()]
		public static PrintStream getLogStream()
		{
			return logStream;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void println(string message)
		{
				lock (cd)
				{
					if (logWriter != null)
					{
						logWriter.println(message);
						// Flushed after each message so that log lines appear at once.
						logWriter.flush();
					}
				}
			}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private static Connection getConnection(string url, Properties info, java.lang.ClassLoader callerCL)
		{
			lock (cd)
			{
				if (url == null)
				{
					throw new SQLException("The url cannot be null", "08001");
				}
				println("DriverManager.getConnection(\"" + url + "\")");
				if (!(initialized))
				{
					initialize();
				}
				// Only the first SQLException is kept. If every eligible driver throws or returns
				// null, that first error is rethrown, and "No suitable driver" with state 08001 is
				// used only when none threw.
				System.Exception reason = null;
				for (int i = 0; i < drivers.size(); i++)
				{
					DriverInfo aDriver = (DriverInfo)drivers.elementAt(i);
					if (getCallerClass(callerCL, aDriver.driverClassName) != aDriver.driverClass)
					{
						println("    skipping: " + (object)aDriver);
						continue;
					}
					try
					{
						println("    trying " + (object)aDriver);
						Connection result = aDriver.driver.connect(url, info);
						// A null result means the driver declined the url, so the loop moves on to
						// the next entry.
						if (result != null)
						{
							println("getConnection returning " + (object)aDriver);
							return result;
						}
					}
					catch (SQLException ex)
					{
						if (reason == null)
						{
							reason = ex;
						}
					}
				}
				if (reason != null)
				{
					println("getConnection failed: " + (object) reason);
					throw (SQLException)reason;
				}
				println("getConnection: no suitable driver");
				throw new SQLException("No suitable driver", "08001");
			}
		}

		private DriverManager()
		{
		}

		public static void initialize()
		{
					// The flag is set before loading starts, so a registerDriver call made during
					// loadInitialDrivers sees it as true and does not run loading again.
					if (initialized)
					{
						return;
					}
					initialized = true;
				loadInitialDrivers();
				println("JDBC DriverManager initialized");
			}
	
	private static java.lang.ClassLoader getCallerClassLoader()
	{
		// Always yields null, so every getCallerClass comparison in this class is given a null
		// loader.
		java.lang.ClassLoader callerCL=null;
		return callerCL;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private static java.lang.Class cd = java.lang.Class.FromType(typeof(DriverManager));
	/// <summary>
	/// Holds DriverInfo entries in registration order; each lookup returns the first match.
	/// </summary>
	private static Vector drivers = new Vector();
	private static int loginTimeout = 0;
	private static PrintWriter logWriter = null;
	private static PrintStream logStream = null;
	private static bool initialized = false;
}
}
