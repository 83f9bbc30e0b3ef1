using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

using OpenAccess;
using OpenAccess.RT;
using OpenAccess.SPI;

using Exception = System.Exception;


namespace OpenAccess {
    /// <summary>
    /// This class is the base of the blob types of OpenAccess.NET. All persistent
    /// binary data is represented as BLOBS and instances of this class represent BLOBS
    /// in .NET code. It implements the Stream interface to allow writing and
    /// reading data into and from the blobs. 
    /// </summary>
    [Serializable()]
    public abstract class AbstractBlob : System.IO.Stream 
    {

        /// <summary>
        /// The flag value of a standard blob.
        /// </summary>
        protected internal const short STANDARD = 0;

        /// <summary>
        /// The flag value of an incremental blob.
        /// </summary>
        protected internal const short INCREMENTAL = 1;

        /// <summary>
        /// Backend blob. Every stream member goes through check(), which treats a null value here
        /// as a transient blob.
        /// </summary>
        internal com.valvirel.spi.BlobAdapter imp;

        /// <summary>
        /// Either STANDARD or INCREMENTAL. ToString shows "Blob" for STANDARD and "Storage" for any
        /// other value.
        /// </summary>
        short flags = STANDARD;

        /// <summary>
        /// The cursor is kept on this side because the backend read and write calls take an
        /// explicit position. Each Stream member passes this value and advances it itself.
        /// </summary>
        long position = 0;

        /// <summary>
        /// The adapter of the scope's database creates the backend blob, using the flags stored
        /// just before.
        /// </summary>
        internal AbstractBlob(IObjectScope os, short flags):
            base()
        {
            this.flags = flags;
            this.imp = os.Database.Adapter.MakeBlob(os, this.flags);
        }

        /// <summary>
        /// Wraps an existing backend blob. The register flag is accepted but not used here.
        /// </summary>
        internal AbstractBlob(com.valvirel.spi.BlobAdapter blob, short flags,
                    bool register):
            base()
        {
            this.imp = blob;
            this.flags = flags;
        }

        internal AbstractBlob(com.valvirel.spi.ExtendedPersistenceManager pma, short flags):
            base()
        {
            this.flags = flags;
            this.imp = pma.makeBlob(this.flags);
        }

        /// <summary>
        /// Gets a value showing if this stream supports reading.
        /// </summary>
        /// <value>true if the blob can be used, false otherwise</value>
        public override bool CanRead 
        {
            get
            {
                // Depends only on the backend state. A blob that fails check() reports false
                // rather than throwing.
                return this.isOpen();
            }
        }

        /// <summary>
        /// Gets a value showing if this stream supports writing.
        /// </summary>
        /// <value>true if the blob can be used, false otherwise</value>
        public override bool CanWrite 
        {
            get
            {
                return this.isOpen();
            }
        }

        /// <summary>
        /// Gets a value showing if this stream supports seeking.
        /// </summary>
        /// <value>true if the blob can be used, false otherwise</value>
        public override bool CanSeek 
        {
            get
            {
                return this.isOpen();
            }
        }

        /// <summary>
        /// Sets the current Position of the blob stream
        /// </summary>
        /// <param name="offset">The point relative to origin from where to begin seeking.</param>
        /// <param name="origin">Specifies the beginning, the end, or the current 
        /// position as a reference point for offset, using a value of type SeekOrigin.</param>
        /// <returns>The new position within the current stream.</returns>
        public override long Seek(long offset, SeekOrigin origin){
            // The result is not range-checked here. A negative position is only rejected by the
            // next Read or Write.
            check();
            if(origin == SeekOrigin.Current)
            {
                this.position += offset;
            }
            else if(origin == SeekOrigin.Begin)
            {
                this.position = offset;
            }
            else
            {
                // SeekOrigin.End is the remaining case. For example, with Length 10, Seek(-3,
                // SeekOrigin.End) gives 7.
                this.position = this.Length + offset;
            }
            return this.position;
        }

        /// <summary>
        /// Gets the length of the blob
        /// </summary>
        /// <value>the length of the blob in number of bytes</value>
        public override long Length{
            get
            {
                check();
                return (long)this.imp.getSize();
            }
        }

        /// <summary>
        /// Sets the length of this stream to the given value.
        /// </summary>
        /// <param name="value">The new length of the stream.</param>
        public override void SetLength(long value){
            check();
            // The backend size is an int, so the value is narrowed with an unchecked cast.
            this.imp.setSize((int)value);
        }

        /// <summary>
        /// Gets or sets the current position within the blob.
        /// </summary>
        override public long Position
        {
            get
            {
                check();
                return this.position;
            }
            set
            {
                check();
                // Does not touch the backend and accepts any value. A negative one is rejected by
                // the next Read or Write.
                this.position = value;
            }
        }

        /// <summary>
        /// Closes this stream.
        /// Close flushes the content of the blob if the blob can be used.
        /// </summary>
        public override void Close(){
            // Stream.Dispose calls Close, and Flush throws on a transient blob. This guard lets
            // closing or disposing such a blob do nothing instead.
            if(this.isOpen())
            {
                this.Flush();
            }
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any bufferd data to be written to the underlying
        /// device.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The blob is transient.</exception>
        public override void Flush(){
            check();    
            this.imp.flush();
        }

        /// <summary>
        /// Reads one sinlge byte from this stream. When no more bytes are available this method
        /// returns -1.
        /// </summary>
        /// <returns>the next byte from the stream or -1.</returns>
        /// <exception cref="ObjectDisposedException">The blob is transient.</exception>
        public override int ReadByte(){
            check();
            byte[] ret = new byte[1];
            // Reads at the current position through the position-based overload. Zero bytes read,
            // including a negative backend result mapped to 0, means end of data.
            if(this.Read(ret, (int) this.position) == 0)
            {
                return -1;
            }
            // The cursor moves only after a byte was read, so repeated calls at the end keep
            // returning -1.
            this.position++;
            return (int)ret[0];
        }

        /// <summary>
        /// Method to read the bytes from the blob stream.
        /// </summary>
        /// <param name="buffer">The buffer to be filled with the data.</param>
        /// <param name="pos">The position from where to begin read.</param>
        /// <returns>The number of bytes read</returns>
        public int Read(byte[] buffer, int pos){
            // This overload never moves the stream position. ReadByte and Equals pass their own
            // offsets.
            check();
            if(buffer == null)
            {
                throw new System.ArgumentNullException("buffer is null");
            }
            // A negative backend result is reported as 0, so callers only ever see counts of zero
            // or more.
            int nRead = this.imp.read(pos, buffer);
            if(nRead >= 0)
            {
                return nRead;
            }
            return 0;
        }

        /// <summary>
        /// Reads a sequence of bytes from the current blob stream.
        /// When no more data is available a zero is returned.
        /// </summary>
        /// <param name="buffer">The buffer to be filled.</param>
        /// <param name="offset">The offset in the buffer to which the first byte read
        /// will be written.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <returns>The number of bytes read</returns>
        /// <exception cref="ObjectDisposedException">The blob is transient.</exception>
        override public int Read(byte[] buffer, int offset, int count){
            check();
            if(buffer == null)
            {
                throw new System.ArgumentNullException("buffer is null");
            }
            // Checked before the sign checks. For example, offset -1 and count 5 on a 10-byte
            // buffer pass this test and are rejected just below.
            if(offset + count > buffer.Length)
            {
                throw new System.ArgumentException("buffer too small");
            }
            if(offset < 0 || count < 0)
            {
                throw new System.ArgumentOutOfRangeException("offset or count < 0");
            }
            if(position < 0)
            {
                throw new System.ArgumentOutOfRangeException("position < 0");
            }
            byte[] tmpBuffer;
            // The backend read has no offset or count. A slice is therefore read into an array of
            // exactly count bytes, while a full buffer is filled directly.
            if(offset != 0 || count != buffer.Length)
            {
                tmpBuffer = new byte[count];
            }
            else
            {
                tmpBuffer = buffer;
            }
            
            int nRead = this.Read(tmpBuffer, (int) this.position);
            if(nRead < 0)
            {
                return 0;
            }
            if(offset != 0 || count != buffer.Length)
            {
                Array.Copy(tmpBuffer, 0, buffer, offset, count);
            }
            // Advances by the bytes actually read, which may be fewer than count.
            this.position += nRead;
            return nRead;
        }

        /// <summary>
        /// Writes a single Byte to the current blob stream.
        /// </summary>
        /// <param name="value">The byte value to write to the stream.</param>
        /// <exception cref="ObjectDisposedException">The blob is transient.</exception>
        override public void WriteByte(byte value){
            check();
            byte[] buffer = new byte[1];
            buffer[0] = value;

            // Writes at the current position, then advances by one.
            this.Write(buffer, (int) this.position);
            this.position++;
        }

        /// <summary>
        /// Writes a sequence of bytes to the current blob stream.
        /// </summary>
        /// <param name="buffer">The buffer with the data that should be written.</param>
        /// <param name="offset">The offset in the buffer to begin write from.</param>
        /// <param name="count">The number of bytes to write.</param>
        /// <exception cref="ObjectDisposedException">The blob is transient.</exception>
        override public void Write(byte[] buffer, int offset, int count){
            check();
            if(buffer == null)
            {
                throw new System.ArgumentNullException("buffer is null");
            }
            // Same validation order as in Read: the sum check comes before the sign checks.
            if(offset + count > buffer.Length)
            {
                throw new System.ArgumentException("buffer too small");
            }
            if(offset < 0 || count < 0)
            {
                throw new System.ArgumentOutOfRangeException("offset or count < 0");
            }
            if(position < 0)
            {
                throw new System.ArgumentOutOfRangeException("position < 0");
            }
            byte[] tmpBuffer;
            // The backend write takes a whole array. A slice is copied into an exact-size array
            // first, and a full buffer is passed without copying.
            if(offset != 0 || count != buffer.Length)
            {
                tmpBuffer = new byte[count];
                Array.Copy(buffer, offset, tmpBuffer, 0, count);
            }
            else
            {
                tmpBuffer = buffer;
            }
            this.Write(tmpBuffer, (int) this.position);
            // Advances by count because the whole slice was handed to the backend.
            this.position += count;
        }

        /// <summary>
        /// Write the byte[] to the blob at a specific position.
        /// </summary>
        /// <param name="buffer">The buffer to write into the stream.</param>
        /// <param name="pos">The position to begin write from.</param>
        public void Write(byte[] buffer, int pos){
            check();
            if(buffer == null)
            {
                throw new System.ArgumentNullException("buffer is null");
            }
            // Writes the entire buffer starting at pos and leaves the stream position unchanged.
            this.imp.write(pos, buffer);
        }

        /// <summary>
        /// Provides a String representation of this Blob
        /// </summary>
        /// <returns>The String representation</returns>
        override public String ToString(){
            // "U" means no backend blob, "A" means one is present. Length is read only when
            // check() passes. For example, an open standard blob of 10 bytes gives
            // "Blob(BlobA#10)".
            String state = (this.imp == null)? "U": "A";
            String stype = (this.flags == STANDARD)?"Blob":"Storage";
            String length = (this.isOpen())?"#"+this.Length:"#?";
            return "Blob(" + stype + state + length + ")";
        }

        /// <summary>
        /// Compares with another object.
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>True if object is a blob with equal content. False otherwise.</returns>
        /// <seealso cref="System.Object.Equals(object)"/>
        override public bool Equals(Object obj){
            // Equality is by content: the same length and the same bytes, compared in 128-byte
            // chunks from offset 0. The stream positions of both blobs are left as they were.
            AbstractBlob cmp = obj as AbstractBlob;
            if (cmp != null)
            {
                // Length calls check(), so comparing with a transient blob throws
                // ObjectDisposedException instead of returning false.
                long length = this.Length;
                if(length == cmp.Length)
                {
                    // Two empty blobs are equal without any read.
                    if(length > 0)
                    {
                        byte[] thisBuffer = new byte[128];
                        byte[] cmpBuffer = new byte[thisBuffer.Length];
                        int pos = 0;
                        int read1 = 0;
                        // The loop stops when this blob returns zero bytes. Each chunk must match
                        // the other blob in both size and bytes.
                        do
                        {
                            read1 = this.Read(thisBuffer, pos);
                            if(cmp.Read(cmpBuffer, pos) != read1)
                            {
                                return false;
                            }
                            pos += read1;
                            for(int i = 0; i < read1; i++)
                            {
                                if(thisBuffer[i] != cmpBuffer[i])
                                {
                                    return false;
                                }
                            }
                        }while(read1 > 0);
                    }
                    return true;
                }
            }
              return false;
        }

        /// <summary>
        /// Returns a hash code for this blob.
        /// </summary>
        /// <returns>the hashcode</returns>
        /// <seealso cref="System.Object.GetHashCode"/>
        override public int GetHashCode(){
            // Blobs that are equal by content have equal lengths and therefore equal hashes.
            // Lengths beyond the int range are truncated by the cast.
            return (int)Length;
        }

        /// <summary>
        /// Throws ObjectDisposedException for a transient blob, then lets the backend raise its own
        /// error when the blob is no longer usable.
        /// </summary>
        internal void check(){
            if(this.imp == null)
            {
                throw new ObjectDisposedException("Can not use transient Blobs.");
            }
            this.imp.check();
        }

        private bool isOpen(){
            // Any exception from check() counts as not open. The Can* properties, Close and
            // ToString use this so they do not throw.
            try
            {
                check();
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the underlying blob implementation.
        /// </summary>
        /// <returns>the blob implementation</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public com.valvirel.spi.BlobAdapter GetImplementation()
        {
            return this.imp;
        }

        /// <summary>
        /// Creates a new blob for the given blob implementation. The base implementation
        /// returns null.
        /// </summary>
        /// <param name="blob">the blob implementation</param>
        /// <param name="register">the registration flag passed to the new blob</param>
        /// <returns>the new blob or null</returns>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual AbstractBlob Duplicate(com.valvirel.spi.BlobAdapter blob, bool register)
        {
            // Subclasses override this to wrap a backend blob in their own type. Callers must
            // handle null from types that do not override it.
            return null;
        }
    }
}
