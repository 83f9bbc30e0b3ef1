using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Large binary value; positions are 1-based, as in the SQL standard.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface Blob
	{
		long length();
		/// <summary>
		/// pos is 1-based; length caps the number of bytes returned.
		/// </summary>
		sbyte[] getBytes(long pos, int length);
		java.io.InputStream getBinaryStream();
		/// <summary>
		/// Returns the 1-based start of the match at or after start, or -1 when there is none.
		/// </summary>
		long position(sbyte[] pattern, long start);
		long position(OpenAccess.RT.sql.Blob pattern, long start);
	}
}
