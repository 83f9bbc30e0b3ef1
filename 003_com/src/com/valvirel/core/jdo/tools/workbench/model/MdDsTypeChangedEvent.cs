namespace com.valvirel.core.jdo.tools.workbench.model{
	/// <summary>
	/// An event fired when the user changes the type of a VDS data store.
	/// </summary>
	public class MdDsTypeChangedEvent:MdEvent {

		private int oldType;
		private int newType;

		public MdDsTypeChangedEvent(object source, MdProject project, MdDataStore dataStore, int oldType, int newType, int flags):base(source, project, dataStore) {
			this.oldType=oldType;
			this.newType=newType;
			// flags is inherited from MdEvent and is set here after the base constructor runs.
			this.flags=flags;
		}

		/// <summary>
		/// Copies every value of the event but rebinds it to another project.
		/// </summary>
		public MdDsTypeChangedEvent(MdDsTypeChangedEvent @event, MdProject project):this(@event.getSource(), project, @event.getDataStore(), @event.getOldType(), @event.getNewType(), @event.flags) {
		}

		public virtual int getOldType() {
			return oldType;
		}

		public virtual int getNewType() {
			return newType;
		}
	}
}
