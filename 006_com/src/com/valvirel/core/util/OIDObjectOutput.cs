namespace com.valvirel.core.util
{
	/// <summary>
	/// ObjectOutput that also writes OIDs: write puts the class of the OID first, writeWithoutCMD
	/// leaves it out for readers that already know the class.
	/// </summary>
	public interface OIDObjectOutput : java.io.ObjectOutput
	{
		void writeByte(int v);

		void writeShort(int v);

		void write(com.valvirel.core.common.OID oid);

		void writeWithoutCMD(com.valvirel.core.common.OID oid);
	}
}
