using System;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco.detached
{
	/// <summary>
	/// Iterator over a detached SCO; removing through it marks the owner's field dirty.
	/// </summary>
	public class SCOIterator : java.util.Iterator
	{
		private readonly java.util.Iterator it;
		private readonly ValvirelStateManager sm;
		private readonly PersistenceCapable owner;
		private readonly int fieldNo;

		public SCOIterator(java.util.Iterator it, ValvirelStateManager sm, PersistenceCapable owner, int fieldNo)
		{
			this.it = it;
			this.sm = sm;
			this.owner = owner;
			this.fieldNo = fieldNo;
		}

		public virtual bool hasNext()
		{
			return it.hasNext();
		}

		public virtual Object next()
		{
			return it.next();
		}

		public virtual void remove()
		{
			// The removal comes first, so if it throws, the field is not marked dirty. Without a
			// state manager nothing is marked.
			it.remove();
			if (sm != null)
				sm.makeDirty(owner, fieldNo);
		}
	}
}
