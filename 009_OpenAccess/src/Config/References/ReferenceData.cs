using System;
using System.IO;
using System.Reflection;
using System.Xml;

using OpenAccess.Exceptions;
using OpenAccess.Config.Xml;

namespace OpenAccess.Config.References
{
	/// <summary>
	/// The ReferenceData class represents one reference of one assembly
	/// to another assembly. <br/>
	/// It contains information about the assembly itself, and the config root if any.
	/// </summary>
	public class ReferenceData
	{
		private String assemblyName;
		private Assembly assembly = null;
		private XmlElement configRoot = null;
		private Boolean configRequired;
		private String configSource = null;

		/// <summary>
		/// Assembly and config root stay null until Assign is called.
		/// </summary>
		internal ReferenceData(String ass, Boolean _configRequired)
		{
			assemblyName = ass;
			configRequired = _configRequired;
		}

		private void SetAssembly(Assembly value)
		{
			assembly = value;
		}

		private void SetConfigRoot(XmlElement value, String source)
		{
			configRoot = value;
			configSource = source;
		}

		/// <summary>
		/// Gets the name of this assembly.
		/// </summary>
		public String AssemblyName
		{
			get { return assemblyName; }
		}

		/// <summary>
		/// Gets the assembly itself.
		/// </summary>
		public Assembly Assembly
		{
			get { return assembly; }
		}

		/// <summary>
		/// A name containing "Version=" counts as a full assembly name and is matched against
		/// FullName; any other name is matched against the short name.
		/// </summary>
		internal Boolean HasFullName
		{
			get { return (assemblyName.IndexOf("Version=") != -1); }
		}

		internal XmlElement ConfigRoot
		{
			get
			{
				// Throws when the reference is marked as requiring settings and none were found.
				// Every read of this property after such a failed load throws again.
				if (configRoot == null && configRequired)
					throw new ConfigurationException("The assembly " + AssemblyName + " does not have a config file with an openaccess node.");
				return configRoot;
			}
		}

		/// <summary>
		/// Gets a description of the location from where the values
		/// could be read (i.e. file and resource name).
		/// </summary>
		public String ConfigSource
		{
			get { return configSource; }
		}


		/// <summary>
		/// The array may be partly filled. The search stops at the first null slot and reports no
		/// match.
		/// </summary>
		internal static ReferenceData Find(ReferenceData[] refs, String name)
		{
			foreach (ReferenceData r in refs)
			{
				if (r == null)
					return null;
				if (r.AssemblyName.Equals(name))
					return r;
			}
			return null;
		}


		/// <summary>
		/// Each entry must be non-null. Returns false, or throws when asked to, at the first entry
		/// that has no assembly yet.
		/// </summary>
		internal static Boolean IsComplete(ReferenceData[] refs, Boolean throwException)
		{
			foreach (ReferenceData r in refs)
				if (r.Assembly == null)
				{
					if (throwException)
						throw new ConfigurationException("The config file reference for assemblyname " + r.AssemblyName + " could not be resolved.\nMake sure that the referencing assembly uses at least one class of the referenced assembly.");
					return false;
				}
			return true;
		}


		internal void Assign(Assembly ass)
		{
			SetAssembly(ass);
			String source = null;
			XmlElement ocrn = GetConfigRoot(ass, ref source);
			SetConfigRoot(ocrn, source);
		}


		/// <summary>
		/// Assigns the assembly to the first matching entry only. Because &amp;&amp; binds tighter
		/// than ||, the not-yet-assigned check applies only to short names; a full-name entry
		/// matches again even after it has been assigned.
		/// </summary>
		internal static Boolean Assign(ReferenceData[] refs, Assembly ass)
		{
			String name = ass.GetName().Name;
			String name2 = ass.GetName().FullName;
			foreach (ReferenceData r in refs)
			{
				if ((r.Assembly == null) // not yet assigned
					&& (!r.HasFullName) // only short name ("AssemblyName")
					&& r.AssemblyName.Equals(name)
					|| (r.HasFullName) // full name ("AssemblyName,blabla")
					&& r.AssemblyName.Equals(name2))
				{
					r.Assign(ass);
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Gets the config root for an assembly, and also returns
		/// a source description where the values were read from.
		/// </summary>
		/// <param name="ass">The assembly from where the openaccess node/config root should be read</param>
		/// <param name="source">A String that denotes the source (e.g. file name of referenced assembly)</param>
		/// <returns>The loaded openaccess node, or null</returns>
		public static XmlElement GetConfigRoot(Assembly ass, ref String source)
		{
			if (ass == null)
				return null;
			String[] resNames;
			try
			{
				resNames = ass.GetManifestResourceNames();
			}
			catch (NotSupportedException)
			{
				// this is known to happen when customer reflect.emit's assemblies and 
				// then try to load Valvirel from them...
				return null; // there is no chance of finding config resources here
			}
			XmlTextReader configRdr = null;
			XmlElement openAccess = null;
			foreach (String resName in resNames)
			{
				String resNameLC = resName.ToLower();
				if (resNameLC.EndsWith(".app.config")
					|| resNameLC.Equals("app.config"))
				{
					Stream configStream = ass.GetManifestResourceStream(resName);
					try
					{
						openAccess = (XmlElement) ConfigFileReader.GetRaldeVexNode(configStream, ref configRdr, ass.GetName().Name, false);
					}
					catch (ConfigurationException)
					{}
					finally
					{
						ConfigFileReader.CloseTextReader(configRdr);
					}
					// A resource that could not be read stops the resource search and moves on to
					// the file beside the assembly.
					if (openAccess == null) // some Exception has happened while reading the file data
						break;
					source = ass.Location + ":(resource)" + resName;
					return openAccess;
				}
			}
			// if we get here, then there is no resource app.config, so try
			// to load the config from the file:
			String configName = ass.Location + ".config";
			if (!File.Exists(configName))
				return null;
			configRdr = null;
			try
			{
				openAccess = (XmlElement) ConfigFileReader.GetRaldeVexNode(false, configName, ref configRdr, false);
			}
			catch (ConfigurationException)
			{}
			finally
			{
				ConfigFileReader.CloseTextReader(configRdr);
			}
			if (openAccess != null)
				source = configName;
			return openAccess;
		}
	}
}
