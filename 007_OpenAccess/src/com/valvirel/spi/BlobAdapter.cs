/*
 * Declares byte-level access to a blob with a size. It covers positioned reads and writes on byte
 * arrays, stream copies declared to throw IOException, size and read-ahead settings, deletion, and
 * duplication for a StateManager.
 */
using OpenAccess.SPI.dataobjects;
using System;
using java.io;

namespace com.valvirel.spi
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface BlobAdapter
	{
		void check();

		int getSize();

		void setSize(int s);

		void setReadAhead(short newReadAhead);

		short getReadAhead();

		void flush();

		int read(int pos, byte[] b);

		int write(int pos, byte[] b);

		[JavaThrownExceptions("1;java/io/IOException;")]
		int write(OutputStream @out);

		[JavaThrownExceptions("1;java/io/IOException;")]
		int read(InputStream @out, int len);

		int getFlag();

		void delete();

		BlobAdapter duplicate(StateManager container, bool register);

		int getBlobHdl();

		/// <summary>
		/// Returns sbyte[], whereas read and write work on byte[], so callers moving data between
		/// them must convert.
		/// </summary>
		sbyte[] toByteArray();
	}
}
