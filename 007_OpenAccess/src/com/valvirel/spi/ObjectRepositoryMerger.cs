/*
 * Declares the merge-back side: mapping an offline instance to an associated object, choosing slot
 * numbers from ClassMetaData, and copying single elements back.
 */
namespace com.valvirel.spi
{
	using System;
	using OpenAccess.SPI.dataobjects;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface ObjectRepositoryMerger
	{
		object getAssociatedObject(PersistenceCapable offline);

		int[] getSlotNums(ClassMetaData cmd, PersistenceCapable pc);

		object copyBackElement(object x);
	}
}
