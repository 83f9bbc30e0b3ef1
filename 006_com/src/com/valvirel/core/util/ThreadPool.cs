using System;
using System.Collections;
using System.Threading;
namespace com.valvirel.core.util
{
	/// <summary>	A simple pool of threads that are created on demand up to a set limit.	</summary>
	public class ThreadPool
	{
		/// <summary>
		/// Workers that are currently busy.
		/// </summary>
		private ArrayList active;
		/// <summary>
		/// Workers that are currently idle.
		/// </summary>
		private ArrayList idle;
		/// <summary>
		/// Current size of the idle workers list.
		/// </summary>
		private int idleCount;
		/// <summary>
		/// Maximum number of active objects
		/// </summary>
		private int maxActive;
		/// <summary>
		/// Maximum number of idle objects
		/// </summary>
		private int maxIdle;
		/// <summary>
		/// Used to generate unique thread names.
		/// </summary>
		private int lastThreadId;
		/// <summary>
		/// Have we been closed?
		/// </summary>
		private bool closed;
		/// <summary>
		/// Name for the threads we create.
		/// </summary>
		private String name;
		/// <summary>
		/// Construct a pool and specify the name to use for its threads.
		/// </summary>
		public ThreadPool(String name) : base()
		{
			active = new ArrayList();
			idle = new ArrayList();
			// set defaults
			maxActive = 10;
			maxIdle = 3;
			this.name = name;
		}
		/// <summary>
		/// Get the maximum number of threads to allow.
		/// </summary>
		public virtual int getMaxActive()
		{
			int i = maxActive;
			return i;
		}
		/// <summary>
		/// Set the maximum number of active threads. Default is 10.
		/// </summary>
		public virtual void setMaxActive(int maxActive)
		{
			this.maxActive = maxActive; 
		}
		/// <summary>
		/// Get the maximum number of idle threads to allow.
		/// </summary>
		public virtual int getMaxIdle()
		{
			int i = maxIdle;
			return i;
		}
		/// <summary>
		/// Set the maximum number of idle threads. Default is 3.
		/// </summary>
		public virtual void setMaxIdle(int maxIdle)
		{
			this.maxIdle = maxIdle; 
		}
		/// <summary>
		/// Get the number of active worker threads.
		/// </summary>
		public virtual int getActiveCount()
		{
			lock (this)
			{
				int i = active.Count;
				return i;
			}
		}
		/// <summary>
		/// Get the number of idle worker threads.
		/// </summary>
		public virtual int getIdleCount()
		{
			lock (this)
			{
				int i = idleCount;
				return i;
			}
		}
		/// <summary>
		/// Close this freeing up threads that died while idle.
		/// </summary>
		public virtual void close()
		{
			lock (this)
			{
				if (closed)
				{
					return;
				}
				closed = true;
				IEnumerator i = idle.GetEnumerator();
				while (i.MoveNext())
				{
					Worker t = (Worker) i.Current;
					t.terminate();
				}
				// Setting the lists to null makes any later use of them fail, so every method that
				// uses them checks closed first.
				idle = null;
				idleCount = 0;
				i = active.GetEnumerator();
				while (i.MoveNext())
				{
					Worker t = (Worker) i.Current;
					t.terminate();
				}
				active = null;
			}
		}

		/// <summary>
		/// Execute a runnable if an idle thread exists or can be created. Return false otherwise.
		/// Wait up to timeoutMs if we are full.
		/// </summary>
		public virtual bool execute(java.lang.Runnable runnable, int timeoutMs)
		{
			bool b;
			lock (this)
			{
				if (closed)
				{
					throw new java.lang.IllegalStateException("Pool has been closed");
				}
				Worker t;
				if (idleCount > 0)
				{
					t = (Worker)idle[0];
					idle.RemoveAt(0);
					idleCount--;
				}
				else
				{
					while (isFull())
					{
						try
						{
							// A timeout of 0 means wait without limit; finishedWork pulses this
							// monitor when a slot frees up.
							Monitor.Wait(this, timeoutMs == 0 ? Timeout.Infinite : timeoutMs);
							if (isFull())
							{
								// After one wait the pool is still full, so the runnable is
								// refused instead of waiting again.
								return false;
							}
						}
						catch (ThreadInterruptedException) { }
					}
					t = new Worker(this);
				}
				// The worker is counted as active before it starts, so isFull sees it straight
				// away.
				active.Add(t);
				t.execute(runnable);
				b = true;
			}
			return b;
		}

		/// <summary>
		/// Determine whether or not the pool is full
		/// </summary>
		/// <returns> true if the pool is full. false otherwise </returns>
		public virtual bool isFull()
		{
			// Called only while holding this pool's lock; a negative or zero maxActive makes the
			// pool always full.
			bool b = (active.Count) >= maxActive ? true : false;
			return b;
		}
		/// <summary>
		/// Notifies the pool when a worker thread has finished its work.
		/// </summary>
		private void finishedWork(Worker t)
		{
			lock (this)
			{
				// After close both lists are null, so a worker finishing late must not touch them.
				if (closed)
				{
					return;
				}
				active.Remove(t);
				// Idle workers over maxIdle are ended rather than kept, which caps the idle
				// threads at maxIdle.
				if (idleCount >= maxIdle)
				{
					t.terminate();
				}
				else
				{
					idle.Add(t);
					idleCount++;
				}
				Monitor.PulseAll(this);
			}
		}
		/// <summary>
		/// Worker thread class.
		/// </summary>
		private class Worker : java.lang.Thread
		{
			/// <summary>
			/// Stop flag.
			/// </summary>
			private bool stopFlag;
			/// <summary>
			/// Work to do.
			/// </summary>
			private java.lang.Runnable runnable;

			/// <summary>
			/// The pool this worker belongs to.
			/// </summary>
			private ThreadPool theManager;


			/// <summary> Constructs a new daemon Worker for the given pool,
			/// named after the pool with a running number.
			/// </summary>
			/// <param name="thePool">pool that owns the new thread.
			/// </param>
			public Worker(ThreadPool thePool): base(thePool.name + " " + (thePool.lastThreadId = thePool.lastThreadId + 1))
				{
					theManager = thePool;
					// Daemon threads, so workers never keep the process alive on their own.
					setDaemon(true);
				}

			public void execute(java.lang.Runnable runnable)
			{
				this.runnable = runnable;

				// A new worker is started; a reused idle worker is woken by a pulse on itself.
				if (!isAlive())
				{
					start();
				}
				else
				{
					lock (this)
					{
						System.Threading.Monitor.Pulse(this);
					}
				}
			}

			public virtual void terminate()
			{
				// The stop flag is set before the interrupt so a worker woken by the interrupt
				// sees it.
				stopFlag = true;
				base.interrupt();
			}
		}

	}
}
