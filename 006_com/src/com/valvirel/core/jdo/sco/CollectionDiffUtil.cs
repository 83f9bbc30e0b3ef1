using System;
using com.valvirel.core.common;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Works out the CollectionDiff of a collection field from its current elements and the
	/// elements it was loaded with. Persistent elements go into the diff as their OIDs.
	/// </summary>
	public sealed class CollectionDiffUtil
	{
		private CollectionDiffUtil()
		{
		}

		private static com.valvirel.core.metadata.FieldMetaData md(ValvirelFieldMetaData fmd)
		{
			return (com.valvirel.core.metadata.FieldMetaData) fmd;
		}

		/// <summary>The value stored for an element: the OID of a persistent instance, else the
		/// value itself.</summary>
		private static Object toStored(Object o, PersistenceContext pm)
		{
			if (o is PersistenceCapable)
				return pm.getInternalOID((PersistenceCapable) o);
			return o;
		}

		private static Object[] toStored(Object[] values, int count, PersistenceContext pm)
		{
			Object[] a = new Object[count];
			for (int i = 0; i < count; i++)
			{
				Object o = values[i];
				if (o == null)
					throw BindingSupportImpl.getInstance().invalidOperation("A collection of a persistent class may not contain null values.");
				a[i] = toStored(o, pm);
			}
			return a;
		}

		/// <summary>A collection that is not an SCO: all its elements replace what is stored.</summary>
		public static CollectionDiff getNonSCOCollectionDiff(java.util.Collection col, PersistenceContext pm, ValvirelFieldMetaData fmd)
		{
			Object[] values = col.toArray();
			CollectionDiff diff;
			if (fmd.isOrdered())
			{
				OrderedCollectionDiff d = new OrderedCollectionDiff(md(fmd));
				d.insertedValues = toStored(values, values.Length, pm);
				d.insertedIndexes = indexes(0, values.Length);
				diff = d;
			}
			else
			{
				UnorderedCollectionDiff d = new UnorderedCollectionDiff(md(fmd));
				d.insertedValues = toStored(values, values.Length, pm);
				diff = d;
			}
			diff.status = CollectionDiff.STATUS_RECREATED;
			return diff;
		}

		private static int[] indexes(int from, int to)
		{
			int[] a = new int[to - from];
			for (int i = 0; i < a.Length; i++)
				a[i] = from + i;
			return a;
		}

		/// <summary>
		/// Diff of a list. With no original (nothing stored yet) every element is inserted at its
		/// position. Elements appended after the original ones are inserted at the end; any other
		/// change replaces the stored list (STATUS_RECREATED).
		/// </summary>
		public static CollectionDiff getOrderedCollectionDiff(ValvirelFieldMetaData fmd, PersistenceContext pm, Object[] current, int count, Object[] original)
		{
			OrderedCollectionDiff d = new OrderedCollectionDiff(md(fmd));
			Object[] cur = toStored(current, count, pm);
			if (original == null)
			{
				d.insertedValues = cur;
				d.insertedIndexes = indexes(0, count);
				return d;
			}
			Object[] orig = toStored(original, original.Length, pm);
			int same = 0;
			while (same < orig.Length && same < count && Object.Equals(orig[same], cur[same]))
				same++;
			if (same == orig.Length)
			{
				Object[] tail = new Object[count - same];
				Array.Copy(cur, same, tail, 0, tail.Length);
				d.insertedValues = tail;
				d.insertedIndexes = indexes(same, count);
				d.deletedIndexes = new int[0];
				return d;
			}
			d.insertedValues = cur;
			d.insertedIndexes = indexes(0, count);
			d.status = CollectionDiff.STATUS_RECREATED;
			return d;
		}

		/// <summary>Diff of a collection without order: what was added and what was removed
		/// (duplicates are counted).</summary>
		public static CollectionDiff getUnorderedCollectionDiff(ValvirelFieldMetaData fmd, PersistenceContext pm, Object[] current, int count, Object[] original)
		{
			return getUnorderedCollectionDiff(fmd, pm, current, count, original, false);
		}

		/// <summary>
		/// As above; cleared means the collection was cleared after loading, so with no original
		/// known the stored elements are replaced by the current ones.
		/// </summary>
		public static CollectionDiff getUnorderedCollectionDiff(ValvirelFieldMetaData fmd, PersistenceContext pm, Object[] current, int count, Object[] original, bool cleared)
		{
			UnorderedCollectionDiff d = new UnorderedCollectionDiff(md(fmd));
			Object[] cur = toStored(current, count, pm);
			if (original == null)
			{
				d.insertedValues = cur;
				d.deletedValues = new Object[0];
				if (cleared)
					d.status = CollectionDiff.STATUS_RECREATED;
				return d;
			}
			java.util.ArrayList removed = new java.util.ArrayList();
			for (int i = 0; i < original.Length; i++)
			{
				if (original[i] != null)
					removed.add(toStored(original[i], pm));
			}
			java.util.ArrayList inserted = new java.util.ArrayList();
			for (int i = 0; i < cur.Length; i++)
			{
				// an element also in the original is neither inserted nor removed
				if (!removed.remove(cur[i]))
					inserted.add(cur[i]);
			}
			d.insertedValues = inserted.toArray();
			d.deletedValues = removed.toArray();
			return d;
		}
	}
}
