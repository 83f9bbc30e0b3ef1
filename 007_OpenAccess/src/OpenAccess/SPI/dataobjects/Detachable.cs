/*
 * Declares six parameterless void calls that either replace or provide an instance's object id,
 * version, loaded-field list and modified-field list.
 */
namespace OpenAccess.SPI.dataobjects
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface Detachable
	{
		void jdoReplaceObjectId();

		void jdoReplaceVersion();

		void jdoProvideLoadedFieldList();

		void jdoReplaceLoadedFieldList();

		void jdoProvideModifiedFieldList();

		void jdoReplaceModifiedFieldList();
	}
}
