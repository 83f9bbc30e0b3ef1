namespace com.valvirel.core.util
{
	/// <summary>
	/// Implemented by the state containers that travel between the PM and the storage manager.
	/// They write themselves to an OIDObjectOutput, which knows how to write OIDs compactly, and
	/// are read back from an OIDObjectInput that resolves class indexes against the model.
	/// </summary>
	public interface FastExternalizable
	{
		void writeExternal(OIDObjectOutput @out);

		void readExternal(OIDObjectInput @in);
	}
}
