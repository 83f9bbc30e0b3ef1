/*
 * Lets an iterator report whether it knows its size, and what that size is.
 */
namespace com.valvirel.spi
{
	public interface IIteratorExtension
	{
		bool hasSize();
		int getSize();
	}
}
