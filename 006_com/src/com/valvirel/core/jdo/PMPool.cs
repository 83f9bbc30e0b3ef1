using System;
using System.Runtime.CompilerServices;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using com.valvirel.core.common;
using com.valvirel.core.logging;
using com.valvirel.core.metric;
using com.valvirel.spi;
using BindingSupportImpl = com.valvirel.core.common.BindingSupportImpl;

namespace com.valvirel.core.jdo
{
	/// <summary> PersistenceManager pool.
	/// </summary>
	public class PMPool:HasMetrics
	{
		/// <summary>
		/// The idle list is doubly linked. Each PM's prev points toward the tail (newer entries)
		/// and its next points toward the head (older entries). Head and tail are both null exactly
		/// when idleCount is 0.
		/// </summary>
		private readonly ValvirelPMFInternal pmf; //Link back to PMF
		private int maxIdle; //Maximum size of idle list
		private ValvirelPersistenceManagerImp idleHead; //Idle list head pointer
		private ValvirelPersistenceManagerImp idleTail; //Idle list tail pointer
		private int idleCount; //Size of idle list
		private int allocatedCount;
		private int returnedCount;
		private LogEventStore pes; //Where we post events
		private BaseMetric metricLocalPMIdle; // # of PM's in pool
		private BaseMetric metricLocalPMAllocated; // # of PM's allocated by pool
		private BaseMetric metricLocalPMReturned; // # of PM's returned to pool
		
		/// <summary>
		/// maxIdle caps only the idle list, not how many PMs getPM may create. pes may be null, in
		/// which case no pool events are logged.
		/// </summary>
		public PMPool(ValvirelPMFInternal pmf, int maxIdle, LogEventStore pes)
		{
			this.pmf = pmf;
			this.maxIdle = maxIdle;
			this.pes = pes;
		}
		
		/// <summary>
		/// The idle count is read without taking the pool lock, so the value is only a snapshot.
		/// </summary>
		public virtual System.String getStatus()
		{
			return "idle " + idleCount + "/" + maxIdle;
		}
		
		/// <summary> Get a PM from the pool or allocate a new one.</summary>
		/// <returns> A fresh PM.
		/// </returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual ValvirelPersistenceManagerImp getPM()
		{
			ValvirelPersistenceManagerImp pm;
			
			// Closed PMs found on the idle list are dropped here, because removeFromIdleHead has
			// already unlinked them. The loop ends when a live idle PM is found or a new one is
			// created, so getPM never returns a closed PM.
			for (; ; )
			{
				pm = removeFromIdleHead();
				if (pm == null)
				{
					pm = pmf.createValvirelPersistenceManagerImp();
					break;
				}
				if (!pm.isActualClosed())
					break;
			}
			
			// New and recycled PMs both leave marked as not in the pool, and both count as
			// allocated.
			pm.setInPool(false);
			++allocatedCount;
			
			// The event records the idle count after this removal, out of maxIdle.
			if (pes != null && pes.isFine())
				pes.log(new PmPoolEvent(26, idleCount, maxIdle));
			
			return pm;

		}

		/// <summary> Return a PM to the pool. It can be closed if there is no room in the pool.</summary>
		/// <param name="pm">The PM.
		/// </param>
		public virtual void  returnPM(ValvirelPersistenceManagerImp pm)
		{
				
			// A PM that is already closed is neither pooled nor counted as returned.
			if (pm.isActualClosed())
				return ;

			// When the idle list is full, the PM is destroyed instead of pooled. It still counts
			// in returnedCount.
			if (idleCount >= maxIdle)
				pm.destroy();
			else
			{
				pm.setInPool(true);
				// The PM is reset before it goes on the list, so getPM can hand it out as is.
				pm.resetForPooling();
				addToIdleTail(pm);
			}

			++returnedCount;

			if (pes != null && pes.isFine())
				pes.log(new PmPoolEvent(27, idleCount, maxIdle));

		}
		
		/// <summary> Add a PM to the tail of the list. LOCKING: holds this</summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void  addToIdleTail(ValvirelPersistenceManagerImp pm)
		{
			pm.idle = true;
			if (idleTail == null)
			{
				idleHead = idleTail = pm;
			}
			else
			{
				pm.next = idleTail;
				idleTail.prev = pm;
				idleTail = pm;
			}
			++idleCount;
		}

		/// <summary>
		/// This is a debug check of the idle list's shape. The tail must have no newer entry, the
		/// head must have no older one, and head and tail must be null together.
		/// </summary>
		private void checkList(ValvirelPersistenceManagerImp tail,
								ValvirelPersistenceManagerImp head,int size)
		{
			if (tail == null) {
				testTrue(head == null);
			} else if (head == null) {
				testTrue(tail == null);
			} else {
				checkList(tail,size);
				checkList(head,size);
				testTrue(tail.prev == null);
				testTrue(head.next == null);            
			}
		}
		/// <summary>
		/// Walks out from pm in both directions and checks that each prev/next pair points back.
		/// cnt starts at -1 because pm itself is counted by both loops. For example, starting at
		/// the middle of 3 entries gives 2 + 2 - 1 = 3. A negative size skips the count check.
		/// </summary>
		private void checkList(ValvirelPersistenceManagerImp pm,int size)
		{
			if (pm == null) return;
			int cnt = -1;
			for (ValvirelPersistenceManagerImp p = pm ; p != null ; p = p.prev) 
			{
				if (p.prev != null) testTrue(p.prev.next == p);
				cnt++;
			}
			for (ValvirelPersistenceManagerImp p = pm ; p != null ; p = p.next) 
			{
				if (p.next != null) testTrue(p.next.prev == p);
				cnt++;
			}
			if (size >= 0) testEquals(size,cnt);
		}

		private static void testEquals(int a,int b)
		{
			if (a != b) {
				throw BindingSupportImpl.getInstance().@internal(
					"assertion failed: expected " + a + " got " + b
				);
			}
		}

		private static void testTrue(bool t)
		{
			if (!t) {
				throw BindingSupportImpl.getInstance().@internal(
					"assertion failed: expected true");
			}
		}

		/// <summary> Remove any PM from head of the idle list. LOCKING: holds this
		/// </summary>
		/// <returns> Removed PM or null if the idle list is empty.
		/// </returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private ValvirelPersistenceManagerImp removeFromIdleHead()
		{
			ValvirelPersistenceManagerImp pm = idleHead;
			if (pm != null)
			{
				// The next-oldest entry becomes the head, and its link to the removed PM is
				// cleared.
				idleHead = pm.prev;
				pm.prev = null;
				if (idleHead == null)
					idleTail = null;
				else
					idleHead.next = null;
				--idleCount;
				pm.idle = false;
			}
			return pm;
		}

		/// <summary>
		/// This must run before sampleMetrics, which uses the indexes of the metrics created here.
		/// </summary>
		public virtual void addMetrics(java.util.List list) 
		{
			String ag = "PM"; // our attribute group
			list.add(metricLocalPMIdle = 
				new BaseMetric("PMIdle","PM Idle",
				ag,"Number of idle PMs in pool",
				0,2));
			list.add(metricLocalPMAllocated = 
				new BaseMetric("PMAlloc","PM Allocated",
				ag,"Number of PMs given out by the pool",
				3, 4));
			list.add(metricLocalPMReturned = 
				new BaseMetric("PMReturned","PM Returned",
				ag,	"Number of PMs returned to the pool",
				3, 4));
		}
		
		/// <summary>
		/// Writes the current counters into column pos of buf, one row per metric index.
		/// </summary>
		public virtual void sampleMetrics(int[][] buf, int pos) 
		{
			buf[metricLocalPMIdle.getIndex()][pos] = idleCount;
			buf[metricLocalPMAllocated.getIndex()][pos] = allocatedCount;
			buf[metricLocalPMReturned.getIndex()][pos] = returnedCount;
		}
	}
}
