/*
 * Declares four yes-or-no tests on a .NET Type, each answered by whatever class implements this
 * interface.
 */
namespace OpenAccess.Reflect
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface MetaDataHelper
	{
		bool IsDotNetCollection(Type t);
		
		bool IsDotNetOrderedCollection(Type t);
		
		bool IsDotNetDictionary(Type t);
		
		bool IsGenericListCollectionDictionaryAssignableFrom(Type t);
	}
}
