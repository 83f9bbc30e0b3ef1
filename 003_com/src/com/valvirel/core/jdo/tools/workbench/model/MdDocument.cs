using org.jdom;
using ClassHelper = com.valvirel.core.util.classhelper.ClassHelper;

namespace com.valvirel.core.jdo.tools.workbench.model{
	/// <summary>
	/// Model of an XML file. It has a changed flag and can notify listeners
	/// of changes.
	/// </summary>
	public class MdDocument:Document {

		private bool dirty;
		public MdEventListenerList listenerList;

		public MdDocument(Element rootElement, DocType docType):base(rootElement, docType) {
			listenerList=new MdEventListenerList();
		}

		public MdDocument(Element rootElement):base(rootElement) {
			listenerList=new MdEventListenerList();
		}

		/// <returns> the changed flag
		/// </returns>
		public virtual bool isDirty() {
			return dirty;
		}

		/// <param name="dirty">:new changed flags
		/// 
		/// </param>
		public virtual void setDirty(bool dirty) {
			if(this.dirty !=dirty) {
				this.dirty=dirty;
			}
			// Listeners are notified on every call, even when the flag did not change.
			fireChangeEvent();
		}

		/// <param name="listener">:listener to add
		/// 
		/// </param>
		public virtual void addMdChangeListener(MdChangeListener listener) {
			listenerList.addListener(listener);
		}

		/// <param name="listener">:listener to remove
		/// 
		/// </param>
		public virtual void removeMdChangeListener(MdChangeListener listener) {
			listenerList.removeListener(listener);
		}

		/// <summary>
		/// Fire the current change event to all listeners. 
		/// </summary>
		public virtual void fireChangeEvent() {
			// The event carries no project or data store and zero flags.
			MdChangeEvent ev=new MdChangeEvent(this, null, null, 0);
			java.util.Iterator listeners=listenerList.getListeners(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(MdChangeListener))));
			// A listener that consumes the event stops delivery to the listeners after it.
			while(listeners.hasNext() && !ev.isConsumed()) {
				MdChangeListener l=(MdChangeListener)listeners.next();
				l.metaDataChanged(ev);
			}
		}
	}
}
