using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// An instance detached from its persistence manager that can be attached to one again:
	/// it provides its fields to the state manager that takes it over.
	/// </summary>
	[JavaInterface]
	public interface ValvirelDetachable : OpenAccess.SPI.dataobjects.PersistenceCapable
	{
	}
}
