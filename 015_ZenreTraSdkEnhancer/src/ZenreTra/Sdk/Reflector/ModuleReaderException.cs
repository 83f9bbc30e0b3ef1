/*
 * Defines a serializable exception type that adds nothing to Exception and only forwards a message
 * and an optional inner exception to the base constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ZenreTra.Sdk.Reflector
{
	[ Serializable() ]
	public class ModuleReaderException : Exception
	{
		public ModuleReaderException() { }

		public ModuleReaderException(string message)
				: base(message) { }

		public ModuleReaderException(string message, Exception innerException)
				: base(message, innerException) { }

		/// <summary>
		/// Deserialization calls this constructor to rebuild the exception from stored data.
		/// </summary>
		protected ModuleReaderException(SerializationInfo info, StreamingContext context)
				: base(info, context) { }
	}
}
