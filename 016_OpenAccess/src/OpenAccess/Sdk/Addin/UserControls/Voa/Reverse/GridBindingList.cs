using System;
using System.Collections;
using System.ComponentModel;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	/// A specialized BindingList for the ClassView.
    internal class GridBindingList : System.Collections.CollectionBase, IBindingList
    {
        /// <summary>
        /// Sort state is only recorded here; the comparer used by ApplySort does not read it again
        /// afterwards.
        /// </summary>
        ListSortDirection sortDirection;
		PropertyDescriptor property;
        bool isSorted = false;

        ListChangedEventHandler onListChanged = null;
        /// <summary>
        /// Built once and raised after sorting; OnListChanged is the only path that
        /// notifies listeners.
        /// </summary>
        ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

        public GridBindingList() {}

		/// Not implemented
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            throw new System.Exception("GridBindingList::AddIndex(PropertyDescriptor property) is not implemented.");
        }

		/// Not implemented
		object IBindingList.AddNew()
        {
            throw new System.Exception("GridBindingList::AddNew() is not implemented.");
		}
        
		/// Always true
		bool IBindingList.AllowEdit
        {
            get { return true; }
        }

		/// Always false
		bool IBindingList.AllowNew
        {
            get { return false; }
        }

		/// Always false
		bool IBindingList.AllowRemove
        {
            get { return false; }
        }

		/// Applies a sort
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // Direction and property are stored before sorting so SortDirection and SortProperty
            // report the sort that was last requested.
            this.sortDirection = direction;
     		this.property = property;

			// The inner list is reordered in place, so indexes from before the call point to
			// different items afterwards.
			InnerList.Sort(new PropertyComparer(property.Name, (direction == ListSortDirection.Descending)));
            // A ListChanged reset is raised after sorting, so a bound grid repaints the new order.
            this.isSorted = true;
            OnListChanged(resetEvent);
        }

		/// Not implemented
        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new System.Exception("GridBindingList::Find(PropertyDescriptor property, object key) is not implemented.");
        }
        
		/// Returns wether this list is sorted
		bool IBindingList.IsSorted
        {
            get { return this.isSorted; }
        }

		/// Register or deregister a delegate for the ListChanged event.
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add
			{
                onListChanged += value;
            } 
			remove 
			{
                onListChanged -= value;
			} 
		}

		/// Not implemented
        void IBindingList.RemoveIndex(PropertyDescriptor property) 
        {
            throw new System.Exception("GridBindingList::RemoveIndex(PropertyDescriptor property) is not implemented.");
        }
        
		/// Removes any sorting applied
        void IBindingList.RemoveSort()
        {
            // Only the flag is cleared; the items stay in their sorted order, and the stored
            // property and direction are kept.
            this.isSorted = false;
        }

		/// Get the current Sort direction
        ListSortDirection IBindingList.SortDirection 
        {
            get { return this.sortDirection; }
        }

		/// Get the current Sort property
		PropertyDescriptor IBindingList.SortProperty
        {
            get { return this.property; }
        }

		/// Always true
        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

		/// Always false
        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

		/// Always true
		bool IBindingList.SupportsSorting
        {
            get { return true; }
        }

		/// Adds a DataBind to the list
        public int Add(DataBind value) 
        {
            // List.Add goes through CollectionBase, so the index returned is the position the item
            // was added at.
            return List.Add(value);
        }
		/// Get or set a DataBind at an index in the list
        public DataBind this[int index] 
        {
            get 
			{
                // The cast throws InvalidCastException if a non-DataBind item reached the list
                // through the IList interface.
                return (DataBind)List[index];
            }
            set 
			{
                List[index] = value;
            }
        }

		/// Helper function to raise the OnListChanged event.
        protected virtual void OnListChanged(ListChangedEventArgs ev)
        {
            // The handler field is null until the first subscriber is added, so it is checked
            // before the call.
            if (onListChanged != null)
            {
                onListChanged(this, ev);
            }
        }

		/// A Comparer for a specific Property of a object.
		private class PropertyComparer : System.Collections.IComparer
        {
			private string propertyName;
			private bool descending;

			/// Create new PropertyComparer
			public PropertyComparer(string propertyName, bool descending)
            {
				this.propertyName = propertyName;
				this.descending = descending;
            }

			/// Compare two objects using the property.
			public  int Compare(object x, object y)
			{
				// The property is looked up on each object's runtime type, so mixed types work if
				// each has a public property with this name; a missing one gives a
				// NullReferenceException.
				object a = x.GetType().GetProperty(propertyName).GetValue(x, null);
				object b = y.GetType().GetProperty(propertyName).GetValue(y, null);
				
				// Comparer.Default orders null before any value and needs IComparable values,
				// otherwise it throws ArgumentException.
				int i = System.Collections.Comparer.Default.Compare(a, b);
				// Descending just negates the result, e.g. a 1 for x above y becomes -1 so x comes
				// first.
				if (descending)
					return -i;
				
				return i;
			}
		}
    }
}
