namespace OpenAccess.SPI.dataobjects
{
	/// <summary>
	/// Implemented by second-class objects held in a detached first-class object's state, so the
	/// owner can push id, version and field lists into them.
	/// </summary>
	public interface Detachable
	{
		
		/// <summary>*
		/// The FCO this Detachable's jdoDetachedState belongs to will call this on 
		/// all of its Detachables immediately after itself has gotten its key values from
		/// the OID.
		/// *</summary>
		void jdoReplaceObjectId();
		
		/// <summary>*
		/// The FCO this Detachable's jdoDetachedState belongs to will call this on 
		/// all of its Detachables immediately after itself has gotten its OPTIMISTIC VERSION
		/// *</summary>
		void jdoReplaceVersion();
		
		/// <summary>*
		/// Exists on the Detachable to prepare itself (or its super) with its loadedFieldList
		/// before replacing object. 
		/// *</summary>
		void jdoProvideLoadedFieldList();
		
		/// <summary>*
		/// Exists on the Detachable to prepare itself (or its super) to receive their
		/// LoadedFieldList *
		/// </summary>
		void jdoReplaceLoadedFieldList();
		
		/// <summary>
		/// Hands this Detachable's modified field list to its owner, the counterpart of
		/// jdoReplaceModifiedFieldList.
		/// </summary>
		void jdoProvideModifiedFieldList();
		
		/// <summary>*
		/// The FCO this Detachable belongs to will call this to give the SCO a modified field
		/// list to record the state of it's members with.
		/// *</summary>
		void jdoReplaceModifiedFieldList();
	}
}
