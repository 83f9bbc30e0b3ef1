/*
 * Represents one assembly reference from configuration: its name, the assembly it resolves to, and
 * the openaccess configuration node read from that assembly. References start unresolved, and
 * Assign binds an assembly and loads its config root. The config root is looked for first in an
 * embedded app.config resource and then in the .config file beside the assembly. Static helpers
 * find a reference by name, match a loaded assembly to the list, and check that all references are
 * resolved.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using valvirel = OpenAccess;
using OpenAccess.Config.Xml;
using OpenAccess.SPI.Util;
using OpenAccess.SPI;

namespace OpenAccess.Config.References
{
	public class ReferenceData
	{
		private string assemblyName;
		private System.Reflection.Assembly assembly;
		private System.Xml.XmlElement configRoot;
		private string configSource;
		private bool configRequired = false;

		internal ReferenceData(string ass, bool _configRequired)
		{
			assemblyName = ass;
			configRequired = _configRequired;
		}

		private void SetAssembly(System.Reflection.Assembly value)
		{
			assembly = value;
		}

		private void SetConfigRoot(System.Xml.XmlElement value, string source)
		{
			configRoot = value;
			configSource = source;
		}

		public string AssemblyName
		{
			get {return assemblyName;}
		}

		public System.Reflection.Assembly Assembly
		{
			get {return assembly;}
		}

		internal bool HasFullName
		{
			get
			{
				// A name containing "Version=" is treated as a full display name and must match
				// FullName exactly; other names match the short name.
				return assemblyName.IndexOf("Version=") != -1;
			}
		}

		internal System.Xml.XmlElement ConfigRoot
		{
			get 
			{
				// Only references marked configrequired throw here when no config node was found;
				// the others return null.
				if (configRoot == null && configRequired)
					throw new Exceptions.ConfigurationException("The assembly " + AssemblyName + " does not have a config file with an openaccess node.");
				return configRoot;
			}
		}

		public string ConfigSource
		{
			get {return configSource;}
		}

		internal static ReferenceData Find(ReferenceData[] refs, string name)
		{
			foreach(ReferenceData r in refs)
			{
				// A null entry ends the search, so the helper also works on partly filled arrays
				// whose unused tail is null.
				if (r == null)
					return null;
				if (r.AssemblyName.Equals(name))
					return r;
			}
			return null;
		}

		internal static bool IsComplete(ReferenceData[] refs, bool throwException)
		{
			foreach(ReferenceData r in refs)
			{
				if (r.Assembly == null)
				{
					if (throwException)
						throw new Exceptions.ConfigurationException("The config file reference for assemblyname " + r.AssemblyName + " could not be resolved.\nMake sure that the referencing assembly uses at least one class of the referenced assembly.");
					return false;
				}
			}
			return true;
		}

		internal void Assign(System.Reflection.Assembly ass)
		{
			SetAssembly(ass);
			string source=null;
			System.Xml.XmlElement configRoot = GetConfigRoot(ass, ref source);
			SetConfigRoot(configRoot, source);
		}

		internal static bool Assign(ReferenceData[] refs, System.Reflection.Assembly ass)
		{
			string name = ass.GetName().Name;
			string fullName = ass.GetName().FullName;
			foreach(ReferenceData r in refs)
			{
				// Short-name references match only while unresolved, so a later assembly with the
				// same short name does not replace the first. Full-name references match whenever
				// the exact name appears, and the first matching entry wins.
				if ((r.Assembly == null && !r.HasFullName && r.AssemblyName.Equals(name)) || 
					(r.HasFullName && r.AssemblyName.Equals(fullName)))
				{
					r.Assign(ass);
					return true;
				}
			}
			return false;
		}

		public static System.Xml.XmlElement GetConfigRoot(System.Reflection.Assembly ass, ref string source)
		{
			if (ass == null)
				return null;
			string[] resourceNames;
			try 
			{
				resourceNames = ass.GetManifestResourceNames();
			}
			catch(System.NotSupportedException)
			{
				// An assembly that cannot list its resources yields no config root.
				return null;
			}
			System.Xml.XmlTextReader reader = null;
			System.Xml.XmlElement retVal = null;
			foreach (string name in resourceNames)
			{
				string searchName = name.ToLower();
				// Resource names are compared in lower case. Only the first matching resource is
				// tried, and if it yields no node the search moves on to the file beside the
				// assembly.
				if (searchName.EndsWith(".app.config") || searchName.Equals("app.config"))
				{
					System.IO.Stream s = ass.GetManifestResourceStream(name);
					try
					{
						// A ConfigurationException while reading is swallowed, leaving retVal
						// null.
						retVal = (XmlElement)ConfigFileReader.GetRaldeVexNode(s, ref reader, ass.GetName().Name, false);
					}
					catch (Exceptions.ConfigurationException)
					{
					}
					finally
					{
						ConfigFileReader.CloseTextReader(reader);
					}
					if (retVal != null)
					{
						// The source records where the node came from, as the assembly location
						// followed by ":(resource)" and the resource name.
						source = ass.Location + ":(resource)" + name;
						return retVal;
					}
					else 
						break;
				}
			}
			string location = ass.Location;
			string fileName = location + ".config";
			if (!File.Exists(fileName))
				return null;
			reader = null;
			try
			{
				retVal = (XmlElement)ConfigFileReader.GetRaldeVexNode(false, fileName, ref reader, false);
			}
			catch (Exceptions.ConfigurationException)
			{
			}
			finally
			{
				ConfigFileReader.CloseTextReader(reader);
			}
			if (retVal != null)
				source = fileName;
			return retVal;
		}
	}
}
