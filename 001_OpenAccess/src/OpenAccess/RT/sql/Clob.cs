/*
 * Declares read access to a character large object: its length, substrings, streams, and searching
 * by string or another Clob.
 */
using System;

namespace OpenAccess.RT.sql
{
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface Clob
	{
		long length();
		String getSubString(long pos, int length);
		java.io.Reader getCharacterStream();
		java.io.InputStream getAsciiStream();
		long position(String searchstr, long start);
		long position(OpenAccess.RT.sql.Clob searchstr, long start);
	}
}
