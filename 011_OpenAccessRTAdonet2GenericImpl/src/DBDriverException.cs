using System;
using OpenAccess.RT.sql;
using System.Runtime.Serialization;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
    /// <summary>
    ///  Exception that indicates an error has occured within the driver-specific adonet2impl classes.
    /// </summary>
    [Serializable()]
    public sealed class DBDriverException : SQLException
    {
        /// <summary>
        /// Called by the runtime through reflection to rebuild the exception on deserialization;
        /// without it a serialized instance cannot be read back. Private suffices because the class
        /// is sealed.
        /// </summary>
        private DBDriverException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
        }

        /** Creates a new instance. */
        public DBDriverException()
            : base()
        {

        }

        /** Creates a new instance.
         * @param message the message to be associated to the exception.
         */
        public DBDriverException(String message)
            : base(message)
        {

        }

        /** Creates a new instance.
         * @param message the message to be associated to the exception.
         * @param inner the inner exception.
         */
        public DBDriverException(String message, Exception inner)
            : base(message, inner.ToString())
        {

        }
    }
}
