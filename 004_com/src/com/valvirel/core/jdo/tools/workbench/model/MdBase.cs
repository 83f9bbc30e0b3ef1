/*
 * Gives each metadata object its own listener list and sends MdChangeEvents to the registered
 * MdChangeListeners.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	
    using ClassHelper = com.valvirel.core.util.classhelper.ClassHelper;
	
	public class MdBase
	{
		
		protected internal MdEventListenerList listenerList;
		
		
		public virtual void  addMdChangeListener(MdChangeListener listener)
		{
            listenerList.addListener(listener);
		}
		
		public virtual void  removeMdChangeListener(MdChangeListener listener)
		{
			listenerList.removeListener(listener);
		}
		
		public virtual void  fireMdChangeEvent(MdProject project, MdDataStore datastore, int flags)
		{
            MdChangeEvent domChangeEvent = new MdChangeEvent (this, project, datastore, flags);
            // Listeners are called in the order the list returns them, and delivery stops as soon
            // as one consumes the event.
            for (java.util.Iterator it = listenerList.getListeners(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(MdChangeListener)))); it.hasNext() && !domChangeEvent.isConsumed(); )
            {
                MdChangeListener dwListener = (MdChangeListener)it.next();
                dwListener.metaDataChanged(domChangeEvent);
            }
		}

        /// <summary>
        /// Flags 0 is MdChangeEvent.FLAG_NEED_RECOMPILE.
        /// </summary>
        public virtual void fireMdChangeEvent(MdProject project, MdDataStore datastore)
		{
			fireMdChangeEvent(project, datastore, 0);
		}
		
		public MdBase()
		{
			{
				listenerList = new MdEventListenerList();
			}
		}
	}
}
