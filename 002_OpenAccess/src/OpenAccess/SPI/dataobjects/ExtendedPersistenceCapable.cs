namespace OpenAccess.SPI.dataobjects
{
	/// <summary>
	/// Optional seal support; a class without a seal returns 0 from GetSeal.
	/// </summary>
	public interface ExtendedPersistenceCapable
	{
		
		/// <summary> seal support:
		/// if this persistence capable supports a seal,
		/// return its value.
		/// otherwise return 0.
		/// </summary>
		long GetSeal();
		
		/// <summary> seal support:
		/// if this persistence capable supports a seal,
		/// set the seal field and reset the state manager's replaced flags
		/// so that the seal will be reloaded by the state manager.
		/// </summary>
		void SetSeal(long seal);
	}
}
