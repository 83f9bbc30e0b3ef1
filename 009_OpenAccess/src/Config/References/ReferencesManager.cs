/*
 * Binds the assemblies named by config references to their ReferenceData, which loads each
 * assembly's embedded or side-by-side config. One GetReferences wraps every root assembly except
 * the entry assembly that carries a config root. The other parses the references from the
 * application node and hands them to FillReferences. FillReferences loads full-name references
 * directly, then walks the reference graph from the roots level by level to match short names,
 * stopping once all references are bound. It then asks the provider by short name for any
 * reference still unbound, and throws if one remains.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Collections;

using OpenAccess.SPI.Util;
using OpenAccess.Config.Xml;
using OpenAccess.Config.References;
using OpenAccess.Exceptions;

namespace OpenAccess.Config.References
{
	internal class ReferencesManager
	{
	    internal static ReferenceData[] GetReferences(Assembly[] rootAssemblies)
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			ArrayList list = new ArrayList();
			foreach (Assembly ass in rootAssemblies)
			{
				if (ass != entryAssembly)
				{
					ReferenceData rd = new ReferenceData(ass.GetName().Name, false);
					rd.Assign(ass);
					// configRequired is false here, so reading ConfigRoot cannot throw and only
					// filters out assemblies without a config.
					if (rd.ConfigRoot != null)
						list.Add(rd);
				}
			}
			return (ReferenceData[]) list.ToArray(typeof(ReferenceData));
		}


		internal static ReferenceData[] GetReferences(Assembly[] rootAssemblies, XmlElement valvirelNode, OpenAccess.SPI.AssemblyProvider asmProvider)
		{
			ReferenceData[] refs = ReferencesParser.GetReferences(valvirelNode);
			return FillReferences(rootAssemblies, asmProvider, refs);
		}


		internal static ReferenceData[] FillReferences(Assembly[] rootAssemblies, OpenAccess.SPI.AssemblyProvider asmProvider, ReferenceData[] refs)
		{
            ArrayList q = new ArrayList(rootAssemblies);
            Hashtable processedAss = new Hashtable();
            // load all of those reference assemblies that have a full name:
			foreach (ReferenceData r in refs)
			{
				// Full-name references are loaded up front. Any exception from the loader is
				// swallowed, and a null result then becomes a ConfigurationException.
				if (r.HasFullName)
				{
					Assembly ass = null;
					try
					{
						if (asmProvider != null)
							ass = asmProvider.Load(r.AssemblyName);
						else
							ass = Assembly.Load(r.AssemblyName);
					}
					catch (Exception)
					{}
					if (ass == null)
						throw new ConfigurationException("The config file reference for assemblyname " + r.AssemblyName + " could not be resolved.\nMake sure that the specified name was correct and the assembly can be loaded.\nThe name must have the format like in this example: \"<name>, Version=..., Culture=..., PublicKeyToken=...\"");
					// With a full name, Assign matches only when the loaded assembly's FullName
					// equals the configured string exactly. Otherwise r stays unbound and is
					// sought again in the walk.
					ReferenceData.Assign(new ReferenceData[] {r}, ass);
				}
			}
			// Each pass drains q into array as one level, binds matching references, and then
			// queues the assemblies referenced by that level.
			while (q.Count > 0)
			{
				ArrayList array = new ArrayList();
				while (q.Count > 0)
				{
					Assembly a = (Assembly) q[0];
					q.RemoveAt(0);
					ReferenceData.Assign(refs, a);
					array.Add(a);
				}
				// if we have found all assemblies mentioned in the config files,
				// then it's time to stop looking for Openaccess.config's:
				if (ReferenceData.IsComplete(refs, false))
					break;
				foreach (Assembly unprocessedAss in array)
				{
					// processedAss is keyed by short name, so only the first assembly expanded
					// under a given name has its references walked.
					if (processedAss[unprocessedAss.GetName().Name] == null)
					{
						foreach (AssemblyName refAss in unprocessedAss.GetReferencedAssemblies())
						{
							if (processedAss[refAss.Name] == null)
							{
								// Assemblies that fail to load (null) are dropped and not queued.
								Assembly refAssObj = asmProvider == null ? AssemblyHelper.Load(refAss) : asmProvider.Load(refAss.FullName);
								if (refAssObj != null)
									q.Add(refAssObj);
							}
						}
						processedAss.Add(unprocessedAss.GetName().Name, "");
					}
				}
			}
			// now load assemblies that were not referenced (between root and
			// final target assemblies)
			if (asmProvider != null)
			{
				foreach (ReferenceData r in refs)
				{
					if (r.Assembly == null)
					{
						// Covers references that cannot be reached through the reference graph
						// from the roots.
						Assembly ass = asmProvider.LoadFromShortName(r.AssemblyName);
						if (ass != null)
						{
							r.Assign(ass);
						}
					}
				}
			}
			// Throws for the first reference that is still unbound.
			ReferenceData.IsComplete(refs, true); // throw a ConfigurationException in case we did not find all referenced assemblies...
			return refs;
		}
	}
}
