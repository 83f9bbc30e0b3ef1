// Stand-in for the J# class library (vjslib) types java.util.ArrayList, Vector, Stack and
// LinkedList, which no registry serves. All keep their elements in a System.Collections.Generic
// list and count structural changes in modCount, so their iterators fail fast as Java's do.
using ObjList = System.Collections.Generic.List<object>;
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;

namespace java.util
{
	[global::System.Serializable]
	public class ArrayList : AbstractList, List, java.lang.Cloneable, java.io.Serializable
	{
		internal ObjList data;

		public ArrayList()
		{
			data = new ObjList(10);
		}

		public ArrayList(int initialCapacity)
		{
			if (initialCapacity < 0)
				throw new java.lang.IllegalArgumentException("Illegal Capacity: " + initialCapacity);
			data = new ObjList(initialCapacity);
		}

		public ArrayList(Collection c)
		{
			data = new ObjList(c.toArray());
		}

		internal void rangeCheck(int index)
		{
			if (index < 0 || index >= data.Count)
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + data.Count);
		}

		public virtual void ensureCapacity(int minCapacity)
		{
			modCount++;
			if (data.Capacity < minCapacity)
				data.Capacity = minCapacity;
		}

		public virtual void trimToSize()
		{
			modCount++;
			data.TrimExcess();
		}

		public override int size()
		{
			return data.Count;
		}

		public override bool isEmpty()
		{
			return data.Count == 0;
		}

		public override bool contains(object o)
		{
			return indexOf(o) >= 0;
		}

		public override int indexOf(object o)
		{
			for (int i = 0; i < data.Count; i++)
			{
				if (JavaObjects.eq(o, data[i]))
					return i;
			}
			return -1;
		}

		public override int lastIndexOf(object o)
		{
			for (int i = data.Count - 1; i >= 0; i--)
			{
				if (JavaObjects.eq(o, data[i]))
					return i;
			}
			return -1;
		}

		public override object[] toArray()
		{
			return data.ToArray();
		}

		public override object get(int index)
		{
			rangeCheck(index);
			return data[index];
		}

		public override object set(int index, object element)
		{
			rangeCheck(index);
			object old = data[index];
			data[index] = element;
			return old;
		}

		public override bool add(object o)
		{
			modCount++;
			data.Add(o);
			return true;
		}

		public override void add(int index, object element)
		{
			if (index > data.Count || index < 0)
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + data.Count);
			modCount++;
			data.Insert(index, element);
		}

		public override object remove(int index)
		{
			rangeCheck(index);
			modCount++;
			object old = data[index];
			data.RemoveAt(index);
			return old;
		}

		public override bool remove(object o)
		{
			for (int i = 0; i < data.Count; i++)
			{
				if (JavaObjects.eq(o, data[i]))
				{
					modCount++;
					data.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		public override void clear()
		{
			modCount++;
			data.Clear();
		}

		public override bool addAll(Collection c)
		{
			object[] a = c.toArray();
			modCount++;
			data.AddRange(a);
			return a.Length != 0;
		}

		public override bool addAll(int index, Collection c)
		{
			if (index > data.Count || index < 0)
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + data.Count);
			object[] a = c.toArray();
			modCount++;
			data.InsertRange(index, a);
			return a.Length != 0;
		}

		public override void removeRange(int fromIndex, int toIndex)
		{
			modCount++;
			data.RemoveRange(fromIndex, toIndex - fromIndex);
		}

		// clone(): a new list holding the same elements.
		public override object MemberwiseClone()
		{
			ArrayList v = (ArrayList)ObjectImpl.clone(this);
			v.data = new ObjList(data);
			v.modCount = 0;
			return v;
		}
	}

	// Java's Vector: a synchronized growable array with its JDK 1.0 method names.
	[global::System.Serializable]
	public class Vector : ArrayList
	{
		/// <summary>
		/// Only the methods overridden below take the lock. Inherited ones such as indexOf,
		/// contains, toArray, addAll, remove(object) and isEmpty run unlocked, unlike Java's
		/// Vector, whose public methods are all synchronized.
		/// </summary>
		public Vector() : base()
		{
		}

		public Vector(int initialCapacity) : base(initialCapacity)
		{
		}

		public Vector(Collection c) : base(c)
		{
		}

		public virtual object elementAt(int index)
		{
			lock (this)
			{
				if (index >= data.Count)
					throw new java.lang.ArrayIndexOutOfBoundsException(index + " >= " + data.Count);
				return get(index);
			}
		}

		public virtual void addElement(object obj)
		{
			lock (this)
				add(obj);
		}

		public virtual void insertElementAt(object obj, int index)
		{
			lock (this)
			{
				if (index > data.Count)
					throw new java.lang.ArrayIndexOutOfBoundsException(index + " > " + data.Count);
				add(index, obj);
			}
		}

		public virtual void removeElementAt(int index)
		{
			lock (this)
			{
				if (index >= data.Count)
					throw new java.lang.ArrayIndexOutOfBoundsException(index + " >= " + data.Count);
				remove(index);
			}
		}

		public virtual bool removeElement(object obj)
		{
			lock (this)
				return remove(obj);
		}

		public virtual void removeAllElements()
		{
			lock (this)
				clear();
		}

		public virtual object firstElement()
		{
			lock (this)
			{
				if (data.Count == 0)
					throw new NoSuchElementException();
				return data[0];
			}
		}

		public virtual object lastElement()
		{
			lock (this)
			{
				if (data.Count == 0)
					throw new NoSuchElementException();
				return data[data.Count - 1];
			}
		}

		public virtual Enumeration elements()
		{
			return new VectorEnumeration(this);
		}

		public override int size()
		{
			lock (this)
				return base.size();
		}

		/// <summary>
		/// A bad index here, or a negative one in elementAt, raises IndexOutOfBoundsException from
		/// ArrayList's check. Java's Vector raises ArrayIndexOutOfBoundsException for get, set,
		/// add, remove and elementAt.
		/// </summary>
		public override object get(int index)
		{
			lock (this)
				return base.get(index);
		}

		public override object set(int index, object element)
		{
			lock (this)
				return base.set(index, element);
		}

		public override bool add(object o)
		{
			lock (this)
				return base.add(o);
		}

		public override void add(int index, object element)
		{
			lock (this)
				base.add(index, element);
		}

		public override object remove(int index)
		{
			lock (this)
				return base.remove(index);
		}

		public override void clear()
		{
			lock (this)
				base.clear();
		}

		private sealed class VectorEnumeration : Enumeration
		{
			private readonly Vector v;
			private int count;

			internal VectorEnumeration(Vector v)
			{
				this.v = v;
			}

			public bool hasMoreElements()
			{
				return count < v.size();
			}

			public object nextElement()
			{
				lock (v)
				{
					if (count < v.data.Count)
						return v.data[count++];
				}
				throw new NoSuchElementException("Vector Enumeration");
			}
		}
	}

	[global::System.Serializable]
	public class Stack : Vector
	{
		public Stack()
		{
		}

		public virtual object push(object item)
		{
			addElement(item);
			return item;
		}

		public virtual object pop()
		{
			lock (this)
			{
				object obj = peek();
				removeElementAt(size() - 1);
				return obj;
			}
		}

		public virtual object peek()
		{
			lock (this)
			{
				int len = size();
				if (len == 0)
					throw new EmptyStackException();
				return elementAt(len - 1);
			}
		}

		public virtual bool empty()
		{
			return size() == 0;
		}

		public virtual int search(object o)
		{
			int i = lastIndexOf(o);
			return i >= 0 ? size() - i : -1;
		}
	}

	// Java's LinkedList: a list with cheap work at both ends (held here in a generic list).
	[global::System.Serializable]
	public class LinkedList : AbstractList, List, java.lang.Cloneable, java.io.Serializable
	{
		private ObjList data = new ObjList();

		public LinkedList()
		{
		}

		public LinkedList(Collection c)
		{
			addAll(c);
		}

		private void rangeCheck(int index)
		{
			if (index < 0 || index >= data.Count)
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + data.Count);
		}

		public virtual object getFirst()
		{
			if (data.Count == 0)
				throw new NoSuchElementException();
			return data[0];
		}

		public virtual object getLast()
		{
			if (data.Count == 0)
				throw new NoSuchElementException();
			return data[data.Count - 1];
		}

		public virtual object removeFirst()
		{
			if (data.Count == 0)
				throw new NoSuchElementException();
			return removeAt(0);
		}

		public virtual object removeLast()
		{
			if (data.Count == 0)
				throw new NoSuchElementException();
			return removeAt(data.Count - 1);
		}

		public virtual void addFirst(object o)
		{
			insertAt(0, o);
		}

		public virtual void addLast(object o)
		{
			insertAt(data.Count, o);
		}

		private void insertAt(int index, object o)
		{
			modCount++;
			data.Insert(index, o);
		}

		private object removeAt(int index)
		{
			modCount++;
			object old = data[index];
			data.RemoveAt(index);
			return old;
		}

		public override bool add(object o)
		{
			insertAt(data.Count, o);
			return true;
		}

		public override bool remove(object o)
		{
			for (int i = 0; i < data.Count; i++)
			{
				if (JavaObjects.eq(o, data[i]))
				{
					removeAt(i);
					return true;
				}
			}
			return false;
		}

		public override int size()
		{
			return data.Count;
		}

		public override object get(int index)
		{
			rangeCheck(index);
			return data[index];
		}

		public override object set(int index, object element)
		{
			rangeCheck(index);
			object old = data[index];
			data[index] = element;
			return old;
		}

		public override void add(int index, object element)
		{
			if (index > data.Count || index < 0)
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + data.Count);
			insertAt(index, element);
		}

		public override object remove(int index)
		{
			rangeCheck(index);
			return removeAt(index);
		}

		public override void removeRange(int fromIndex, int toIndex)
		{
			modCount++;
			data.RemoveRange(fromIndex, toIndex - fromIndex);
		}

		public override void clear()
		{
			modCount++;
			data.Clear();
		}

		public override object MemberwiseClone()
		{
			LinkedList v = (LinkedList)ObjectImpl.clone(this);
			v.data = new ObjList(data);
			v.modCount = 0;
			return v;
		}
	}
}
