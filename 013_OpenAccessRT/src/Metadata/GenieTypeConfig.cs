/*
 * Wraps a type name fixed at construction as a TypeConfig, exposing it read-only within the
 * assembly.
 */
using com.valvirel.core.metadata;
using com.valvirel.vds.runtimemetadata;

namespace OpenAccess.RT.Metadata
{
	class GenieTypeConfig : com.valvirel.spi.TypeConfig
	{
		private string name;

		internal string Name
		{
			get { return name; }
		}

		internal GenieTypeConfig(string typeName)
		{
		    // Stored unchanged, so Name returns null or empty exactly when typeName was.
		    this.name = typeName;
		}
	}
}
