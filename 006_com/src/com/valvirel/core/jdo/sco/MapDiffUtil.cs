using System;
using com.valvirel.core.common;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Works out the MapDiff of a map field from its current entries and the entries it was
	/// loaded with. Persistent keys and values go into the diff as their OIDs.
	/// </summary>
	public class MapDiffUtil
	{
		private readonly ValvirelFieldMetaData fmd;

		public MapDiffUtil(ValvirelFieldMetaData fmd)
		{
			this.fmd = fmd;
		}

		private static Object toStored(Object o, PersistenceContext pm)
		{
			if (o is PersistenceCapable)
				return pm.getInternalOID((PersistenceCapable) o);
			return o;
		}

		/// <summary>
		/// The entries of current that are new or have another value than in before, and the
		/// keys of before that are gone. With no before map, or with all set, every entry of
		/// current is inserted.
		/// </summary>
		public virtual MapDiff getDiff(java.util.Map current, java.util.Map before, PersistenceContext pm, bool all)
		{
			MapDiff d = new MapDiff((com.valvirel.core.metadata.FieldMetaData) fmd);
			java.util.ArrayList insKeys = new java.util.ArrayList();
			java.util.ArrayList insValues = new java.util.ArrayList();
			java.util.ArrayList delKeys = new java.util.ArrayList();
			java.util.Iterator it = current.entrySet().iterator();
			while (it.hasNext())
			{
				java.util.Map.Entry e = (java.util.Map.Entry) it.next();
				Object key = e.getKey();
				Object value = e.getValue();
				if (key == null)
					throw BindingSupportImpl.getInstance().invalidOperation("A map field may not contain null keys: " + fmd.getQName());
				if (!all && before != null && before.containsKey(key) && Object.Equals(before.get(key), value))
					continue;
				insKeys.add(toStored(key, pm));
				insValues.add(toStored(value, pm));
			}
			if (before != null && !all)
			{
				it = before.keySet().iterator();
				while (it.hasNext())
				{
					Object key = it.next();
					if (!current.containsKey(key))
						delKeys.add(toStored(key, pm));
				}
			}
			d.insertedKeys = insKeys.toArray();
			d.insertedValues = insValues.toArray();
			d.deletedKeys = delKeys.toArray();
			if (before == null || all)
				d.status = CollectionDiff.STATUS_RECREATED;
			return d;
		}
	}
}
