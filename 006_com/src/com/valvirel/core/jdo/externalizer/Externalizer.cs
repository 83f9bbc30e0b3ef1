using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo.externalizer
{
	/// <summary>
	/// Turns the value of an externalized field into the form stored in its column (e.g. bytes)
	/// and back. pm is the persistence manager of the instance.
	/// </summary>
	[JavaInterface]
	public interface Externalizer
	{
		Object toExternalForm(Object pm, Object o);

		Object fromExternalForm(Object pm, Object o);

		/// <summary>The type of the stored form.</summary>
		OpenAccess.Reflect.Class getExternalType();
	}
}
