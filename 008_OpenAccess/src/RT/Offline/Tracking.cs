using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// A collection or blob of a disconnected object that marks its owner's field dirty when it
	/// changes.
	/// </summary>
	internal interface Tracking
	{
		Tracking SetOwner(PersistenceCapable owner, string fieldName);

		PersistenceCapable GetOwner();

		void MakeDirty();
	}
}
