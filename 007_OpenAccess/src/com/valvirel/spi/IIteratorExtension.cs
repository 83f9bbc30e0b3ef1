/*
 * Declares getSize, along with hasSize, which reports whether a size is available.
 */
namespace com.valvirel.spi
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface IIteratorExtension
	{
		bool hasSize();

		int getSize();
	}
}
