/*
 * Classifies a System.Type as a .NET collection, ordered collection, dictionary, or
 * generic-assignable collection type.
 */
using System;
namespace OpenAccess.Reflect
{
	
	public interface MetaDataHelper
	{
		bool IsDotNetCollection(System.Type t);
		bool IsDotNetOrderedCollection(System.Type t);
		bool IsDotNetDictionary(System.Type t);
		bool IsGenericListCollectionDictionaryAssignableFrom(System.Type t);
	}
}
