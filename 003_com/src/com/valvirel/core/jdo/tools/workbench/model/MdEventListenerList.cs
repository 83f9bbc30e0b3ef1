/*
 * Keeps listeners in one flat list of pairs: each listener's runtime class followed by the
 * listener itself. getListeners can then filter by type with isAssignableFrom on the stored class.
 * It returns a deduplicated snapshot whose iterator removes listeners from the real list.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using Class = OpenAccess.Reflect.Class;
	using ClassHelper = com.valvirel.core.util.classhelper.ClassHelper;
	
	/// <summary> Manages the set of listeners of a workbench object or dialog changes its
	/// data.
	/// 
	/// </summary>
	public class MdEventListenerList
	{
		private java.util.List listenerList;

		virtual public void addListener(MdEventListener listener)
		{
			if (listener == null)
				return ;
			listenerList.add(ClassHelper.get().FromClass(com.ms.vjsharp.lang.ObjectImpl.getClass(listener)));
			listenerList.add(listener);
		}
		
		virtual public void removeListener(MdEventListener listener)
		{
			if (listener == null)
				return ;
			int index;
			// Listeners always sit at odd indices, so a found index is at least 1. Removing index
			// and then index-1 drops the pair, and the loop repeats until every registration is
			// gone.
			while ((index = listenerList.indexOf(listener)) > 0)
			{
				listenerList.remove(index);
				listenerList.remove(index - 1);
			}
		}
		
		virtual public java.util.Iterator getListeners(Class listenerClass)
		{
			// The HashSet collapses duplicate registrations, and iteration order follows the set
			// rather than registration order.
			java.util.Set uniqueListeners = new java.util.HashSet(listenerList.size());
			int sz = listenerList.size();
			for (int i = sz - 2;i >= 0; i -= 2)
			{
				Class cls = (Class) listenerList.get(i);
				if (listenerClass.isAssignableFrom(cls))
				{
					Object o = listenerList.get(i + 1);
					if (!uniqueListeners.contains(o))
						uniqueListeners.add(o);
				}
			}
			java.util.Iterator iter = new MdEventListenerList.MdEventListenerIterator(this, uniqueListeners.iterator());
			return iter;
		}

		public MdEventListenerList()
		{
			this.listenerList = new java.util.ArrayList();
		}
		
		private class MdEventListenerIterator : java.util.Iterator
		{
			private MdEventListenerList enclosingInstance;
			public java.util.Iterator iterator;
			public System.Object last;
			
			public MdEventListenerIterator(MdEventListenerList enclosingInstance, java.util.Iterator iterator)
			{
				this.enclosingInstance = enclosingInstance;
				this.iterator = iterator;
			}
			
			public virtual bool hasNext()
			{
				bool tmp_Renamed = iterator.hasNext();
				return tmp_Renamed;
			}
			
			public virtual System.Object next()
			{
				last = iterator.next();
				System.Object tmp_Renamed = last;
				return tmp_Renamed;
			}
			
			public virtual void  remove()
			{
				// Removes every registration of the last returned listener from the list, while
				// the snapshot being iterated is left unchanged.
				enclosingInstance.removeListener((MdEventListener) last);
			}
        }
	}
}
