using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The persistence manager factory with this product's extensions.
	/// </summary>
	[JavaInterface]
	public interface ValvirelPersistenceManagerFactory : OpenAccess.RT.PersistenceManagerFactory
	{
	}
}
