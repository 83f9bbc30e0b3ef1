/*
 * Keeps a blob's bytes in memory so the blob can be read and changed while disconnected, reporting
 * each change to the owning persistent object. FillFrom and FillTo copy the bytes from and back to
 * an AbstractBlob. In between, read, write and setSize work on the byte array, while the
 * stream-based overloads throw through Fatal.
 */
using System;
using com.valvirel.spi;

namespace OpenAccess.RT.Offline
{
	/**
	 * This is a BlobAdapter that is use its state one is disconnected.
	 *
	 * @keep-all
	 */
	[Serializable]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class OfflineBlob : BlobAdapter, Tracking
	{

		private byte[] content;
		/// <summary>
		/// The logical length; content may be longer, because setSize never shrinks the array.
		/// </summary>
		private int size;

    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
    private string field;

    OpenAccess.SPI.dataobjects.PersistenceCapable Tracking.GetOwner()
    {
      return owner;
    }

    Tracking Tracking.SetOwner(OpenAccess.SPI.dataobjects.PersistenceCapable o, string f)
    {
      owner = o;
      field = f;
      return this;
    }

    void Tracking.MakeDirty()
    {
      if (owner != null)
      {
        owner.OpenAccessEnhancedMakeDirty(field);
      }
    }

    static private void Fatal(string msg) {
      throw BindingSupportImpl.Instance.notImplemented("OfflineBlob." + msg);
    }

		public void check() {
		}
		public int getSize() { return size; }
    public void setReadAhead(short ra) { }
    public short getReadAhead() { return 0; }
    /// <summary>
    /// Growing copies the old bytes into a new array of exactly the new size; shrinking only lowers
    /// size and keeps the bytes past it.
    /// </summary>
    public void setSize(int s)
    {
      ((Tracking)this).MakeDirty();
      size = s;
      if ((content == null) || (size > content.Length))
      {
        byte[] cont = new byte[size];
        if (content != null)
        {
          Array.Copy(content, 0, cont, 0, content.Length);
        }
        content = cont;
      }
    }
    public void flush()
    {
    }
    public int read(int pos, byte[] b)
    {
      if ((size == 0) || (pos >= size) || (pos < 0))
      {
        return 0;
      }
      // Clamps to the end of the blob: pos 8 with a 5-byte buffer on size 10 reads 2 bytes.
      int bytesToRead = (((pos + b.Length) <= size) ? b.Length : (size - pos));
      Array.Copy(content, pos, b, 0, bytesToRead);
      return bytesToRead;
    }
    
    public int write(int pos, byte[] b)
    {
      ((Tracking)this).MakeDirty();
      // Writing past the end first grows the blob so the copy fits: pos 8 with 5 bytes on size 10
      // grows it to 13.
      if ((pos + b.Length) > size)
      {
        setSize(pos + b.Length);
      }
      Array.Copy(b, 0, content, pos, b.Length);
      return b.Length;
    }

    [CLSCompliant(false)]
    public int write(java.io.OutputStream _out) { Fatal("write"); return -1; }

    [CLSCompliant(false)]
    public int read(java.io.InputStream _in, int len) { Fatal("read"); return -1; }
		public int getFlag() { return 0; }
		public void delete() {}

    [CLSCompliant(false)]
    public com.valvirel.spi.BlobAdapter duplicate(
     OpenAccess.SPI.dataobjects.StateManager container, bool register) {
      return null;
    }
		public int getBlobHdl() { return 0; }

    public OfflineBlob()
    {
      content = new byte[0];
    }

    public void FillFrom(AbstractBlob from)
    {
      size = (int) from.Length;
      content = new byte[size];
      from.Read(content, 0);
    }

    public void FillTo(AbstractBlob to)
    {
      to.SetLength(size);
      byte[] data = content;
      // Only the first size bytes are written back; after setSize(10) on a 16-byte array, the copy
      // holds 10.
      if (data.Length > size)
      {
        data = new byte[size];
        Array.Copy(content, 0, data, 0, size);
      }
      to.Write(data, 0);
    }

    [CLSCompliant(false)]
    public sbyte[] toByteArray()
		{
      // Each byte is reinterpreted as signed, so 200 becomes -56.
      sbyte[] array = new sbyte[size];
      for (int i = 0; i < array.Length; i++)
      {
        array[i] = (sbyte)content[i];
      }
      return array;
		}
	}
}
