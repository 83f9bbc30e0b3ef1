using System;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// A binary column value read completely into memory. The engine's byte arrays are Java's signed
	/// bytes and ADO.NET's are unsigned; the two copy helpers convert between them bit for bit.
	/// </summary>
	internal sealed class BlobImp : OpenAccess.RT.sql.Blob
	{
		private readonly byte[] data;

		internal BlobImp(byte[] data)
		{
			this.data = data;
		}

		internal static byte[] CopyToByteArray(sbyte[] x)
		{
			if (x == null)
				return null;
			byte[] result = new byte[x.Length];
			Buffer.BlockCopy(x, 0, result, 0, x.Length);
			return result;
		}

		internal static sbyte[] CopyToSByteArray(byte[] x)
		{
			if (x == null)
				return null;
			sbyte[] result = new sbyte[x.Length];
			Buffer.BlockCopy(x, 0, result, 0, x.Length);
			return result;
		}

		public long length()
		{
			return data.Length;
		}

		/// <summary>
		/// pos is 1-based; fewer bytes come back when the value ends first.
		/// </summary>
		public sbyte[] getBytes(long pos, int length)
		{
			if (pos < 1 || pos > data.Length + 1 || length < 0)
				throw new OpenAccess.RT.sql.SQLException("Blob position " + pos + " or length " + length + " out of range.");
			int start = (int) (pos - 1);
			int count = Math.Min(length, data.Length - start);
			sbyte[] result = new sbyte[count];
			Buffer.BlockCopy(data, start, result, 0, count);
			return result;
		}

		public java.io.InputStream getBinaryStream()
		{
			return new java.io.ByteArrayInputStream(CopyToSByteArray(data));
		}

		public long position(sbyte[] pattern, long start)
		{
			throw DBDriver.NotImplemented("Blob.position");
		}

		public long position(OpenAccess.RT.sql.Blob pattern, long start)
		{
			throw DBDriver.NotImplemented("Blob.position");
		}
	}
}
