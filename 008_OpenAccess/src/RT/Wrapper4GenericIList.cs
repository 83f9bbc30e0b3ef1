using System;
using System.Collections;
using System.Collections.Generic;

namespace OpenAccess.RT
{
/// <summary>
/// Bindable view of a generic IList&lt;T&gt;; created by reflection with the item type, so the
/// constructor is public. A list that is no IList itself is adapted to one.
/// </summary>
internal class Wrapper4GenericIList<T>:Wrapper4IList
  {
    public Wrapper4GenericIList(Object originalList,Type itemType,bool isPrimitive,IModifiable txnAllows)
      : base(originalList as IList ?? new ListAdapter((IList<T>) originalList),itemType,isPrimitive,txnAllows)
      {
      }

    /// <summary>
    /// The non-generic IList over an IList&lt;T&gt;.
    /// </summary>
    private sealed class ListAdapter:IList
      {
      private IList<T> list;

      internal ListAdapter(IList<T> list)
        {
        this.list=list;
        }

      public Object this[int index]
        {
        get { return list[index]; }
        set { list[index]=(T) value; }
        }

      public int Add(Object value)
        {
        list.Add((T) value);
        return list.Count-1;
        }

      public void Clear() { list.Clear(); }

      public bool Contains(Object value) { return value is T && list.Contains((T) value); }

      public int IndexOf(Object value) { return value is T ? list.IndexOf((T) value) : -1; }

      public void Insert(int index,Object value) { list.Insert(index,(T) value); }

      public void Remove(Object value) { if(value is T) list.Remove((T) value); }

      public void RemoveAt(int index) { list.RemoveAt(index); }

      public bool IsFixedSize { get { return false; } }

      public bool IsReadOnly { get { return list.IsReadOnly; } }

      public int Count { get { return list.Count; } }

      public bool IsSynchronized { get { return false; } }

      public Object SyncRoot { get { return this; } }

      public void CopyTo(Array array,int index)
        {
        foreach(T item in list)
          array.SetValue(item,index++);
        }

      public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
      }
  }
}
