using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.jdbc.metadata;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Creates the key generator of a class table. The arguments of the generator (from the
	/// mapping) are set on the bean createArgsBean returns.
	/// </summary>
	[JavaInterface]
	public interface JdbcKeyGeneratorFactory
	{
		Object createArgsBean();

		JdbcKeyGenerator createJdbcKeyGenerator(String className, JdbcTable classTable, Object args);
	}
}
