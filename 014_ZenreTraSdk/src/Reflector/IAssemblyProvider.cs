/*
 * Defines how callers load an assembly by name and list the assemblies that are available.
 */
using System.Reflection;

namespace ZenreTra.Sdk.Reflector {
	public interface IAssemblyProvider {
		Assembly Load(string assemblyName);
		Assembly[] GetAssemblies();
	}
}
