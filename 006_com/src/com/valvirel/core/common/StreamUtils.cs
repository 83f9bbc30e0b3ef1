using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Stream helpers.
	/// </summary>
	public sealed class StreamUtils
	{
		private StreamUtils()
		{
		}

		/// <summary>Reads the stream to its end and returns the bytes read.</summary>
		public static sbyte[] readAll(java.io.InputStream @is)
		{
			java.io.ByteArrayOutputStream @out = new java.io.ByteArrayOutputStream();
			sbyte[] buf = new sbyte[4096];
			for (;;)
			{
				int n = @is.read(buf, 0, buf.Length);
				if (n < 0)
					break;
				@out.write(buf, 0, n);
			}
			return @out.toByteArray();
		}
	}
}
