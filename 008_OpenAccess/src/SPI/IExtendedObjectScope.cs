using System;

namespace OpenAccess.SPI
{
	/// <summary>
	/// The internal side of an object scope.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public interface IExtendedObjectScope
	{
		com.valvirel.spi.ExtendedPersistenceManager ExtendedPersistenceManager { get; }

		/// <summary>
		/// A closure over the named fetch group ("Default", "Deep", "Depend" or a group name).
		/// </summary>
		IFilteringClosure makeFilteringClosure(string fetchGroup);
	}
}
