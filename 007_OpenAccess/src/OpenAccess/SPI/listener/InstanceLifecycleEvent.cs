namespace OpenAccess.SPI.listener
{
	using System;

	/// <summary>
	/// A lifecycle event of a persistent instance, handed to the listeners registered for it.
	/// The source is the instance; the event type is 0 create, 1 load, 2 store, 3 clear, 4 delete,
	/// 5 dirty, 6 detach, 7 attach. Detach and attach events also carry the other copy as target.
	/// </summary>
	[CLSCompliant(false)]
	public class InstanceLifecycleEvent : java.util.EventObject
	{
		private int eventType;
		private object target;

		public InstanceLifecycleEvent(object source, int eventType) : this(source, eventType, null)
		{
		}

		public InstanceLifecycleEvent(object source, int eventType, object target) : base(source)
		{
			this.eventType = eventType;
			this.target = target;
		}

		public virtual int getEventType()
		{
			return eventType;
		}

		public virtual object getTarget()
		{
			return target;
		}
	}
}
