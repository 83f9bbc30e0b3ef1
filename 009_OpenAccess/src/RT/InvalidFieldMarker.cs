namespace OpenAccess.RT
{
	/// <summary>
	/// A simple marker class used to indicate that a field in a class or a property in a persistent class enhanced with the getter / setter
	/// technique have had invalid metadata. A field containing an instance of this value should never be dereferenced. OpenAccess uses
	/// fields containing this value to hold the value of fields for which it either did not have a metadata mapping, or for which there was invalid
	/// metadata.
	/// </summary>
	/// <remarks>The single instance of this class is held in the "instance" field of this class.</remarks>
	internal class InvalidFieldMarker {
		/// <summary>
		/// Constructor for the InvalidFieldMarker.
		/// </summary>
		public InvalidFieldMarker() {}
		/// <summary>
		/// Shared marker that fills fields whose metadata mapping was missing or invalid; compare
		/// against it by reference, since such a field should never be dereferenced.
		/// </summary>
		internal static InvalidFieldMarker instance = new InvalidFieldMarker();
	}
}
