using System;
using System.Collections;
using System.Reflection;

namespace OpenAccess.SPI
{
	/// <summary>
	/// Creates and migrates the database schema of the persistent classes of an assembly.
	/// Create and Update return the generated SQL script.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISchemaAdapter
	{
		string Create(Assembly inputAssembly, ArrayList referencedAssemblies,
			SchemaProperties schemaProps, SchemaCreateProperties schemaCreateProps, IOutputAdapter log);

		string Update(Assembly inputAssembly, ArrayList referencedAssemblies,
			SchemaProperties schemaProps, SchemaUpdateProperties schemaUpdateProps, IOutputAdapter log);

		void CreateDatabase(Assembly inputAssembly, ArrayList referencedAssemblies,
			SchemaProperties schemaProps, DatabaseCreationProperties dbProps, IOutputAdapter log);
	}
}
