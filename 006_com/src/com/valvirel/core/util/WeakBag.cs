/*
 * Keeps weak references to objects in a hash set and registers each one with a shared reference
 * queue. add wraps an object and returns the reference, which callers later pass to remove. values
 * copies out only the targets that are still reachable. clean drains the queue to drop the
 * references it yields.
 */
using System;
using System.Collections;
using OpenAccess.RT;
namespace com.valvirel.core.util
{
	/// <summary>	An unordered collection of weak references using identity for equals.	</summary>
	public sealed class WeakBag
	{
		private java.util.HashSet set;
		private OpenAccess.RT.weak.ReferenceQueue refQueue;
		public WeakBag()
		{
			set = new java.util.HashSet();
			refQueue = new OpenAccess.RT.weak.ReferenceQueue();
		}
		public OpenAccess.RT.weak.WeakReference add(Object o)
		{
			OpenAccess.RT.weak.WeakReference wr;
			// Passing refQueue is what lets clean find this reference later.
			wr = new OpenAccess.RT.weak.WeakReference(o, refQueue);
			set.add(wr);
			return wr;
		}
		public void remove(OpenAccess.RT.weak.Reference o)
		{
			set.remove(o);
		}
		public int size()
		{
			return set.size();
		}
		public java.util.List values()
		{
			java.util.ArrayList l = new java.util.ArrayList(set.size());
			java.util.Iterator i = set.iterator();
			while (i.hasNext())
			{
				OpenAccess.RT.weak.WeakReference wr = (OpenAccess.RT.weak.WeakReference)i.next();
				Object o = ((OpenAccess.RT.weak.Reference)wr).get();
				// References whose targets are gone but not yet cleaned return null and are
				// skipped, so the list can be shorter than size().
				if (o != null)
				{
					l.add(o);
				}
			}
			return l;
		}
		/// <summary>	Clean out stale references.	</summary>
		public void clean()
		{
			while (true)
			{
				object o = refQueue.poll();
				if (o == null)
				{
					break;
				}
				set.remove(o);
			}
		}
	}
}
