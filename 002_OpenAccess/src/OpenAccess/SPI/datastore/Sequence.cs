using System;
namespace OpenAccess.SPI.datastore
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	/// <summary>
	/// Source of object ids and of numeric sequence values.
	/// </summary>
	public interface Sequence
	{
		
		/// <summary>The name of the Sequence.</summary>
		String getName();
		
		/// <summary>
		/// Get a new oid. This jumps to the next value in the sequence.
		/// </summary>
		/// <returns>The new value.</returns>
		Object next();
		
		/// <summary>
		/// Pre-Allocates Oids from this Sequence. By default, oids will
		/// be allocated on an as-needed basis.
		/// </summary>
		/// <param name="additional">The number of additional values to be allocated.</param>
		void allocate(int additional);
		
		/// <summary>
		/// Returns the current value of the Sequence. Does not increment the Sequence.
		/// </summary>
		/// <returns>Current oid value</returns>
		Object current();
		
		/// <summary>
		/// Get a new sequence value. The change in value caused by this operation
		/// is undefined.
		/// </summary>
		/// <returns>The new value.</returns>
		long nextValue();
		
		/// <summary>
		/// Returns the current value of the Sequence. Does not increment the Sequence.
		/// </summary>
		/// <returns>Current sequence value</returns>
		long currentValue();
	}
}
