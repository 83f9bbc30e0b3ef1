/*
 * Adapts one java.io stream to System.IO.Stream, either an OutputStream or an InputStream as
 * chosen by the constructor. isInput records which one, CanRead and CanWrite follow from it, and
 * seeking is never supported.
 */
namespace OpenAccess.RT {
  using System;

  using java.io;


  [System.CLSCompliant(false)]
  public abstract class StreamWrapper : System.IO.Stream
  {
    private bool isInput=false;

    private java.io.OutputStream ostream;

    private java.io.InputStream istream;

    public StreamWrapper(java.io.OutputStream os)
    {
      ostream = os;
      isInput = false;
    }

    public StreamWrapper(java.io.InputStream  @is)
    {
      istream = @is;
      isInput = true;
    }

    public override bool CanRead {
      get { return isInput; }
    }

    public override bool CanSeek {
      get { return false; }
    }

    public override bool CanWrite {
      get { return ! isInput; }
    }


  }
}
