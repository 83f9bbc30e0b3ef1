/*
 * An in-memory blob for objects used without a connection: content holds the bytes and size holds
 * the logical length, which can be smaller than the buffer. FillFrom and FillTo copy between it
 * and an AbstractBlob. setSize and write report changes to the owning object through the Tracking
 * interface, and the stream-based members throw through Fatal.
 */
using System;
using System.ComponentModel;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.SPI.dataobjects;
using com.valvirel.spi;

namespace OpenAccess.RT.Offline
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class OfflineBlob : BlobAdapter, Tracking {
    private byte[] content;
    /// <summary>
    /// Logical length. After construction, FillFrom or any setSize, content.Length is at least this
    /// value.
    /// </summary>
    private int size;
    private PersistenceCapable owner;
    private string field;

    Tracking Tracking.SetOwner(PersistenceCapable persistenceCapable, string fieldName) {
        this.owner = persistenceCapable;
        this.field = fieldName;
        return this;
    }

    PersistenceCapable Tracking.GetOwner() {
        return this.owner;
    }

    void Tracking.MakeDirty() {
        if (this.owner != null) {
            this.owner.OpenAccessEnhancedMakeDirty(this.field);
        }
    }

    /// <summary>
    /// Always throws, so the return statements after its calls only satisfy C#'s rule that every
    /// code path returns a value.
    /// </summary>
    private static void Fatal(string msg) {
        throw BindingSupportImpl.Instance.notImplemented("OfflineBlob." + msg);
    }

    public void check() {
    }

    public int getSize() {
        return this.size;
    }

    public void setReadAhead(short readAhead) {
    }

    public short getReadAhead() {
        return 0;
    }

    public void setSize(int newSize) {
        ((Tracking)this).MakeDirty();
        // Shrinking keeps the old buffer, so bytes beyond the new size survive. After setSize(10)
        // and then setSize(4), a later setSize(8) exposes the earlier bytes 4 to 7 again.
        this.size = newSize;
        if (this.content == null || this.size > this.content.Length) {
            // Growing allocates exactly the new size and copies the old buffer into its start.
            byte[] newContent = new byte[this.size];
            if (this.content != null) {
                Array.Copy(this.content, 0, newContent, 0, this.content.Length);
            }
            this.content = newContent;
        }
    }

    public void flush() {
    }

    public int read(int pos, byte[] buffer) {
        if (this.size == 0 || pos >= this.size || pos < 0) {
            return 0;
        }
        // Copies at most what remains: with size 10, pos 8 and a 4-byte buffer, count is 2.
        int count = pos + buffer.Length <= this.size ? buffer.Length : this.size - pos;
        Array.Copy(this.content, pos, buffer, 0, count);
        return count;
    }

    public int write(int pos, byte[] buffer) {
        ((Tracking)this).MakeDirty();
        // Grows the blob when the write ends past size. For example, size 5, pos 3 and 4 bytes
        // calls setSize(7), which marks the owner dirty a second time.
        if (pos + buffer.Length > this.size) {
            this.setSize(pos + buffer.Length);
        }
        Array.Copy(buffer, 0, this.content, pos, buffer.Length);
        return buffer.Length;
    }

    [CLSCompliant(false)]
    public int write(java.io.OutputStream outputStream) {
        OfflineBlob.Fatal("write");
        return -1;
    }

    [CLSCompliant(false)]
    public int read(java.io.InputStream inputStream, int len) {
        OfflineBlob.Fatal("read");
        return -1;
    }

    public int getFlag() {
        return 0;
    }

    public void delete() {
    }

    [CLSCompliant(false)]
    public BlobAdapter duplicate(StateManager stateManager, bool register) {
        return null;
    }

    public int getBlobHdl() {
        return 0;
    }

    public OfflineBlob() {
        this.content = new byte[0];
    }

    public void FillFrom(AbstractBlob blob) {
        // Reads the whole source at once, and the cast to int takes its length as the new size.
        this.size = (int) blob.Length;
        this.content = new byte[this.size];
        blob.Read(this.content, 0);
    }

    public void FillTo(AbstractBlob blob) {
        blob.SetLength(this.size);
        byte[] data = this.content;
        // The buffer can be longer than size, so it is trimmed first and no bytes past the logical
        // end are written.
        if (data.Length != this.size) {
            data = new byte[this.size];
            Array.Copy(this.content, 0, data, 0, this.size);
        }
        blob.Write(data, 0);
    }

    [CLSCompliant(false)]
    public sbyte[] toByteArray() {
        sbyte[] bytes = new sbyte[this.size];
        for (int i = 0; i < bytes.Length; ++i) {
            // Each byte is reinterpreted as signed, so 200 becomes -56.
            bytes[i] = (sbyte)this.content[i];
        }
        return bytes;
    }
}
}
