/*
 * Handle on a stored binary value. It offers size and read-ahead settings, positional byte-array
 * read and write, stream copy, flush, delete, and duplication for another StateManager container.
 */
using System;
namespace com.valvirel.spi
{
	
	using StateManager = OpenAccess.SPI.dataobjects.StateManager;
	
	[CLSCompliant(false)]
	public interface BlobAdapter
	{
		void  check();
		int getSize();
		void  setSize(int s);
		void  setReadAhead(short newReadAhead);
		short getReadAhead();
		void  flush();
		int read(int pos, byte[] b);
		int write(int pos, byte[] b);
		int write(java.io.OutputStream @out);
		int read(java.io.InputStream @out, int len);
		int getFlag();
		void  delete();
		BlobAdapter duplicate(StateManager container, bool register);
		int getBlobHdl();
		sbyte[] toByteArray();
	}
}
