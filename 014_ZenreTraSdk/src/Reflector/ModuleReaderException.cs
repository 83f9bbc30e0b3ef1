/*
 * Exception raised for errors found while reading a module, such as the invalid calling convention
 * that PInvokeMethodInfo rejects.
 */
using System;
using System.Runtime.Serialization;

namespace ZenreTra.Sdk.Reflector {
	[Serializable]
	public class ModuleReaderException : Exception {
		public ModuleReaderException()
			: base() {
		}

		public ModuleReaderException(string message)
			: base(message) {
		}

		public ModuleReaderException(string message, Exception innerException)
			: base(message, innerException) {
		}

		/// <summary>
		/// Rebuilds the exception from serialized data, as the Serializable attribute requires.
		/// </summary>
		protected ModuleReaderException(SerializationInfo info, StreamingContext context)
			: base(info, context) {
		}
	}
}
