/*
 * Declares a named sequence whose values can be read as objects or as longs, and allocate, which
 * takes an int count.
 */
namespace OpenAccess.SPI.datastore
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface Sequence
	{
		string getName();

		object next();

		void allocate(int additional);

		object current();

		long nextValue();

		long currentValue();
	}
}
