namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary> Generic event passed to MdListener instances.
	/// 
	/// </summary>
	/// <seealso cref="MdListener">
	/// </seealso>
	public class MdEvent : java.util.EventObject
	{
		/// <summary> Flags set by the initiator event to provide hints on what refreshing the client should do</summary>
		protected internal int flags;
		
		/// <summary>
		/// Set by consume(); the multicaster stops passing the event on once it is true.
		/// </summary>
		private bool consumed = false;
		private MdProject project;
		private MdDataStore dataStore;

		public MdEvent(Object source, MdProject project, MdDataStore dataStore):
		base(source)
		{
			this.project = project;
			this.dataStore = dataStore;
		}
		
		/// <summary>
		/// True only when every bit of flag is set, for example flags 0b0110 with flag 0b0100 gives
		/// true, while flag 0b0101 gives false. A flag of 0 always gives true.
		/// </summary>
		public virtual bool hasFlagSet(int flag)
		{
			bool tmp_Renamed = (this.flags & flag) == flag?true:false;
			return tmp_Renamed;
		}
		
		public virtual int getFlags()
		{
			int tmp_Renamed = flags;
			return tmp_Renamed;
		}
		

		public virtual void  setFlags(int flags)
		{
			this.flags = flags;
		}
		
		
		/// <returns> true if this event has been consumed by a listener.
		/// </returns>
		public virtual bool isConsumed()
		{
			bool tmp_Renamed = consumed;
			return tmp_Renamed;
		}

		/// <summary> Call this from a listener to tell the multicaster not to pass this
		/// event on to any more listeners.
		/// </summary>
		public virtual void  consume()
		{
			consumed = true;
		}

		public virtual MdProject getProject()
		{
			MdProject tmp_Renamed = project;
			return tmp_Renamed;
		}

		/// <returns> The MdDataStore setting associcated with the MdProject ,
		/// </returns>
		public virtual MdDataStore getDataStore()
		{
			MdDataStore tmp_Renamed = dataStore;
			return tmp_Renamed;
		}
	}
}
