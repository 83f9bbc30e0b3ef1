/*
 * Presents a .NET Stream as a java.io.InputStream, keeping the stream it is given.
 */
using System;
using System.IO;
using com.ms.vjsharp.lang;

namespace OpenAccess.RT
{
	[CLSCompliant(false)]
	public class InputStreamWrapper : java.io.InputStream
	{
    private System.IO.Stream source;
		public InputStreamWrapper(System.IO.Stream _source)
		{
      source = _source;
		}

    public override void close()
    {
      // Closing the wrapper closes the wrapped stream too.
      source.Close();
    }

    public override object MemberwiseClone() {
      ObjectImpl.clone(this);
      return base.MemberwiseClone();
    }

    public override String ToString() {
      return ObjectImpl.jloToString(this);
    }


  }
}
