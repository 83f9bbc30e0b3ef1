using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.Offline;
using OpenAccess.SPI;

using Exception = System.Exception;


namespace OpenAccess {
    /// <summary>
    /// This basic class represents a key concept of OpenAccess.NET. All persistent
    /// data is represented as BLOBS and instances of this class represent BLOBS
    /// in .NET code. It implements the Stream interface to allow writing and
    /// reading data into and from the blobs. 
    /// Objects of this type can not be made persistent on their own, 
    /// but need to be put into a persistent data type (Object or List) and made
    /// persistent with this container.
    /// </summary>
    [Serializable()]
    public class Blob : AbstractBlob
    {
        /// <summary>
        /// The basic constructor. After creation, the blob has to be written before
        /// it can be read.
        /// </summary>
        /// <param name="os">the scope of the persistent data of this blob</param>
        public Blob(IObjectScope os):base(os,0)
        {
        }

        /// <summary>
        /// Constructs a new offline blob.
        /// </summary>
        /// <param name="container">an ObjectContainer</param>
        public Blob(ObjectContainer container): base(new OfflineBlob(),0,false)
        {
        }


        /// <summary>
        /// Constructs a new blob from an existing blob implementation.
        /// </summary>
        /// <param name="blob">the blob implementation</param>
        /// <param name="register">the registration flag passed to the base class</param>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Blob(com.valvirel.spi.BlobAdapter blob, 
                    bool register):base(blob,0,register)
        {
        }

        /// <summary>
        /// Creates a new blob for the given blob implementation.
        /// </summary>
        /// <param name="blob">the blob implementation</param>
        /// <param name="register">the registration flag passed to the new blob</param>
        /// <returns>the new blob</returns>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public AbstractBlob
        Duplicate(com.valvirel.spi.BlobAdapter blob,
                  bool register)
        {
            // Wraps the supplied backend blob as a standard Blob (flags 0) and passes register
            // through. Unlike the base implementation this never returns null, so duplicating a
            // Blob always yields another Blob.
            return new Blob(blob,register);
        }
        
        /// <summary>
        /// Constructs a new blob from an extended persistence manager.
        /// </summary>
        /// <param name="pma">A extended persistence manager</param>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Blob(com.valvirel.spi.ExtendedPersistenceManager pma):
            base(pma,0)
        {
        }

    }
}
