/*
 * Resolves the assembly references named in configuration to loaded assemblies. FillReferences
 * loads full-name references directly, then walks outward from the root assemblies one level of
 * referenced assemblies per round. Each assembly it meets is assigned to a matching reference,
 * until all are resolved or no new assembly turns up. An assembly provider, when given, does the
 * loading and gets a last chance to resolve by short name. The one-argument GetReferences instead
 * builds references from the root assemblies themselves.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Collections;
using OpenAccess.Config.Xml;

namespace OpenAccess.Config.References
{
	internal class ReferencesManager
	{
		internal static ReferenceData[] GetReferences(Assembly[] rootAssemblies)
		{
			Assembly entryAss = Assembly.GetEntryAssembly();
			ArrayList assList = new ArrayList();
			foreach (Assembly ass in rootAssemblies)
			{
				// The entry assembly is left out, and the others are kept only if they carry a
				// config root. Because configRequired is false, reading ConfigRoot does not throw.
				if (ass != entryAss)
				{
					ReferenceData rd = new ReferenceData(ass.GetName().Name, false);
					rd.Assign(ass);
					if (rd.ConfigRoot != null)
						assList.Add(rd);
				}
			}
			return (ReferenceData[])assList.ToArray(typeof(ReferenceData));
		}

		internal static ReferenceData[] GetReferences(Assembly[] rootAssemblies, XmlElement valvirelNode, OpenAccess.SPI.AssemblyProvider asmProvider)
		{
			ReferenceData[] refs = ReferencesParser.GetReferences(valvirelNode);
			return FillReferences(rootAssemblies, asmProvider, refs);
		}
		
		internal static ReferenceData[] FillReferences(Assembly[] rootAssemblies, OpenAccess.SPI.AssemblyProvider asmProvider, ReferenceData[] refs)
		{
			ArrayList assList = new ArrayList(rootAssemblies);
			Hashtable nameTable = new Hashtable();
			foreach(ReferenceData r in refs)
			{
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
					catch(System.Exception)
					{
					}
					// Load failures are swallowed above, so every failure to load ends up as this
					// exception.
					if (ass == null)
						throw new Exceptions.ConfigurationException("The config file reference for assemblyname " + r.AssemblyName + " could not be resolved.\nMake sure that the specified name was correct and the assembly can be loaded.\nThe name must have the format like in this example: \"<name>, Version=..., Culture=..., PublicKeyToken=...\"");
					ReferenceData.Assign(new ReferenceData[] {r}, ass);
				}
			}
			while (assList.Count > 0)
			{
				ArrayList cur = new ArrayList();
				while (assList.Count > 0)
				{
					Assembly ass = (Assembly)assList[0];
					assList.RemoveAt(0);
					ReferenceData.Assign(refs, ass);
					cur.Add(ass);
				}
				// Stops as soon as every reference has an assembly, before loading another level.
				if (ReferenceData.IsComplete(refs, false))
					break;
				foreach (Assembly ass in cur)
				{
					// nameTable records, by short name, the assemblies whose references have been
					// queued. Each assembly is therefore expanded once, and the walk ends when a
					// round adds nothing new.
					if (nameTable[ass.GetName().Name] == null)
					{
						foreach (AssemblyName name in ass.GetReferencedAssemblies())
						{
							if (nameTable[name.Name] == null)
							{
								Assembly referenced;
								if (asmProvider == null)
									referenced = OpenAccess.SPI.Util.AssemblyHelper.Load(name);
								else
									referenced = asmProvider.Load(name.FullName);
								if (referenced != null)
									assList.Add(referenced);
							}
						}
						nameTable.Add(ass.GetName().Name, "");
					}
				}
			}
			if (asmProvider != null)
			{
				foreach (ReferenceData r in refs)
				{
					if (r.Assembly == null)
					{
						Assembly ass = asmProvider.LoadFromShortName(r.AssemblyName);
						if (ass != null)
							r.Assign(ass);
					}
				}
			}
			// Throws for the first reference that is still unresolved.
			ReferenceData.IsComplete(refs, true);
			return refs;
		}
	}
}
