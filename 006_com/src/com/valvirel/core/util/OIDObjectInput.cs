namespace com.valvirel.core.util
{
	/// <summary>
	/// ObjectInput that reads OIDs written by OIDObjectOutput. readOID() reads the class from the
	/// stream; readOID(cmd) is the counterpart of writeWithoutCMD.
	/// </summary>
	public interface OIDObjectInput : java.io.ObjectInput
	{
		sbyte readByte();

		short readShort();

		com.valvirel.core.common.OID readOID();

		com.valvirel.core.common.OID readOID(com.valvirel.core.metadata.ClassMetaData cmd);

		com.valvirel.core.metadata.ModelMetaData getModelMetaData();
	}
}
