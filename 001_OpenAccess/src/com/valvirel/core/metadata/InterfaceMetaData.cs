namespace com.valvirel.core.metadata
{
	/// <summary> MetaData for an interface that is not per se persistent, but may
	/// include persistent fields.  An implementation of an interface
	/// includes the interface's persistent fields, as if inherited.
	/// Additionally, only for a persistent-capable class may it
	/// be said to be of a type compliant with the interface (the
	/// persistent implementation classes).
	/// </summary>
	public sealed class InterfaceMetaData
	{
		public readonly string qname;
		public readonly OpenAccess.Reflect.Class cls;
		
		public InterfaceMetaData(OpenAccess.Reflect.Class cls)
		{
			this.cls = cls;
			// The qualified name is taken once here, so it keeps the name the class had at
			// construction.
			qname = cls.getName();
		}
	}
}
