using System;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Iterator over the elements of an SCO; removing through it makes the SCO's field dirty.
	/// </summary>
	public class DelegateIter : java.util.Iterator
	{
		private readonly java.util.Iterator it;
		private readonly ValvirelSimpleSCO sco;

		public DelegateIter(java.util.Iterator it, ValvirelSimpleSCO sco)
		{
			this.it = it;
			this.sco = sco;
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
			it.remove();
			sco.makeDirty();
		}
	}
}
