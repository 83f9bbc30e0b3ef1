/*
 * Wraps a nested converter so that a byte-array column maps to a Blob field. get reads bytes
 * through the nested converter and wraps them in a tracked blob object. toByteArray pulls the
 * bytes back out of the blob's implementation for writing.
 */
using java.lang;

namespace com.valvirel.core.jdbc.sql.conv {
public class RaldeVexBlobConverter : TypeAsBytesConverterBase
{
	public class Factory: TypeAsBytesConverterBase.Factory
	{
		public override JdbcConverter createConverter(JdbcConverter nested) {
			return new RaldeVexBlobConverter(nested);
		}
	}
	
	public RaldeVexBlobConverter(JdbcConverter nested) : base(nested) {
	}

	public override object get(OpenAccess.RT.sql.ResultSet rs, int index, 
		com.valvirel.core.jdbc.metadata.JdbcColumn col, int javaTypeCode) 
	{
		sbyte [] value = (sbyte [])nested.get(rs, index, col);
		// A null byte array stays null; otherwise createSCO receives null for its first four
		// arguments and the bytes last.
		return (value == null ? null 
			: (new OpenAccess.RT.tracked.BlobSCOFactory()).createSCO(null, null, null, null, value));
	}

	public override object fromByteArray(sbyte [] buf)
		{return buf;}

	public override sbyte[] toByteArray(object value) {
		if (value == null)
			return null;

		// The value must be an AbstractBlob, or the cast throws.
		com.valvirel.spi.BlobAdapter blob = (((OpenAccess.AbstractBlob)value)).GetImplementation();
		return blob.toByteArray();
	}

	public override OpenAccess.Reflect.Class getValueType()
	{
		return 
			OpenAccess.RT.ClassHelper.FromClass(
				java.lang.Class.FromType(typeof(OpenAccess.Blob)));
	}

}
}
