using System;

namespace ZenreTra.Sdk.Addin.Exceptions
{
	/// <summary>
	/// Raised when attributes are read from or written to a code element that cannot carry them.
	/// </summary>
	internal class AttributeGeneratorException : Exception
	{
		public AttributeGeneratorException(string message) : base(message)
		{
		}
	}
}
