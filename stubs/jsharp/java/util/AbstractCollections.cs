// Stand-in for the J# class library (vjslib) types java.util.AbstractCollection, AbstractList,
// AbstractSet, AbstractMap and the java.util exceptions, which no registry serves. The bases give
// Java's default behaviour over the few members a subclass supplies, as in the JDK; MapSet is the
// base of HashSet and TreeSet.
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;
using StringImpl = com.ms.vjsharp.lang.StringImpl;

namespace java.util
{
	public class NoSuchElementException : java.lang.RuntimeException
	{
		public NoSuchElementException() : base() { }
		public NoSuchElementException(string message) : base(message) { }
	}

	public class ConcurrentModificationException : java.lang.RuntimeException
	{
		public ConcurrentModificationException() : base() { }
		public ConcurrentModificationException(string message) : base(message) { }
	}

	public class EmptyStackException : java.lang.RuntimeException
	{
		public EmptyStackException() : base() { }
	}

	// Helpers shared by the collections: Java equality and ordering over System.Object.
	internal sealed class JavaObjects
	{
		private JavaObjects()
		{
		}

		internal static bool eq(object a, object b)
		{
			return a == null ? b == null : a.Equals(b);
		}

		internal static int hash(object o)
		{
			return o == null ? 0 : ObjectImpl.hashCode(o);
		}

		internal static string str(object o, object self)
		{
			if (o == self)
				return "(this Collection)";
			return StringImpl.valueOf(o);
		}

		// Natural ordering: java.lang.Comparable, strings as Java compares them, else
		// System.IComparable; anything else cannot be ordered.
		internal static int compare(object a, object b, Comparator c)
		{
			if (c != null)
				return c.compare(a, b);
			if (a == null || b == null)
				throw new java.lang.NullPointerException();
			java.lang.Comparable jc = a as java.lang.Comparable;
			if (jc != null)
				return jc.compareTo(b);
			string s = a as string;
			if (s != null)
			{
				string t = b as string;
				if (t == null)
					throw new java.lang.ClassCastException(b.GetType().FullName);
				return StringImpl.compareTo(s, t);
			}
			global::System.IComparable ic = a as global::System.IComparable;
			if (ic != null)
			{
				try
				{
					return ic.CompareTo(b);
				}
				catch (global::System.ArgumentException)
				{
					throw new java.lang.ClassCastException(b.GetType().FullName);
				}
			}
			throw new java.lang.ClassCastException(a.GetType().FullName);
		}

		internal static object[] toArray(Collection c, object[] a)
		{
			int size = c.size();
			if (a.Length < size)
				a = (object[])global::System.Array.CreateInstance(a.GetType().GetElementType(), size);
			Iterator it = c.iterator();
			for (int i = 0; i < size; i++)
				a[i] = it.next();
			if (a.Length > size)
				a[size] = null;
			return a;
		}
	}

	[global::System.Serializable]
	public abstract class AbstractCollection : Collection
	{
		protected AbstractCollection()
		{
		}

		public abstract Iterator iterator();

		public abstract int size();

		public virtual bool isEmpty()
		{
			return size() == 0;
		}

		public virtual bool contains(object o)
		{
			Iterator e = iterator();
			while (e.hasNext())
			{
				if (JavaObjects.eq(o, e.next()))
					return true;
			}
			return false;
		}

		public virtual object[] toArray()
		{
			object[] result = new object[size()];
			Iterator e = iterator();
			for (int i = 0; e.hasNext(); i++)
				result[i] = e.next();
			return result;
		}

		public virtual object[] toArray(object[] a)
		{
			return JavaObjects.toArray(this, a);
		}

		public virtual bool add(object o)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public virtual bool remove(object o)
		{
			Iterator e = iterator();
			while (e.hasNext())
			{
				if (JavaObjects.eq(o, e.next()))
				{
					e.remove();
					return true;
				}
			}
			return false;
		}

		public virtual bool containsAll(Collection c)
		{
			Iterator e = c.iterator();
			while (e.hasNext())
			{
				if (!contains(e.next()))
					return false;
			}
			return true;
		}

		public virtual bool addAll(Collection c)
		{
			bool modified = false;
			Iterator e = c.iterator();
			while (e.hasNext())
			{
				if (add(e.next()))
					modified = true;
			}
			return modified;
		}

		public virtual bool removeAll(Collection c)
		{
			bool modified = false;
			Iterator e = iterator();
			while (e.hasNext())
			{
				if (c.contains(e.next()))
				{
					e.remove();
					modified = true;
				}
			}
			return modified;
		}

		public virtual bool retainAll(Collection c)
		{
			bool modified = false;
			Iterator e = iterator();
			while (e.hasNext())
			{
				if (!c.contains(e.next()))
				{
					e.remove();
					modified = true;
				}
			}
			return modified;
		}

		public virtual void clear()
		{
			Iterator e = iterator();
			while (e.hasNext())
			{
				e.next();
				e.remove();
			}
		}

		public override string ToString()
		{
			global::System.Text.StringBuilder buf = new global::System.Text.StringBuilder("[");
			Iterator e = iterator();
			bool first = true;
			while (e.hasNext())
			{
				if (!first)
					buf.Append(", ");
				buf.Append(JavaObjects.str(e.next(), this));
				first = false;
			}
			buf.Append("]");
			return buf.ToString();
		}

		// Java's Object.clone(): CloneNotSupportedException unless the class is Cloneable.
		public virtual object MemberwiseClone()
		{
			return ObjectImpl.clone(this);
		}
	}

	[global::System.Serializable]
	public abstract class AbstractList : AbstractCollection, List
	{
		// Structural changes made so far; iterators compare it to fail fast.
		[global::System.NonSerialized]
		protected int modCount;

		protected AbstractList()
		{
		}

		public abstract object get(int index);

		public override bool add(object o)
		{
			add(size(), o);
			return true;
		}

		public virtual object set(int index, object element)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public virtual void add(int index, object element)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public virtual object remove(int index)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public virtual int indexOf(object o)
		{
			ListIterator e = listIterator();
			while (e.hasNext())
			{
				if (JavaObjects.eq(o, e.next()))
					return e.previousIndex();
			}
			return -1;
		}

		public virtual int lastIndexOf(object o)
		{
			ListIterator e = listIterator(size());
			while (e.hasPrevious())
			{
				if (JavaObjects.eq(o, e.previous()))
					return e.nextIndex();
			}
			return -1;
		}

		public override void clear()
		{
			removeRange(0, size());
		}

		public virtual bool addAll(int index, Collection c)
		{
			if (index < 0 || index > size())
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + size());
			bool modified = false;
			Iterator e = c.iterator();
			while (e.hasNext())
			{
				add(index++, e.next());
				modified = true;
			}
			return modified;
		}

		public override Iterator iterator()
		{
			return new Itr(this, 0);
		}

		public virtual ListIterator listIterator()
		{
			return listIterator(0);
		}

		public virtual ListIterator listIterator(int index)
		{
			if (index < 0 || index > size())
				throw new java.lang.IndexOutOfBoundsException("Index: " + index);
			return new Itr(this, index);
		}

		public virtual List subList(int fromIndex, int toIndex)
		{
			return new SubList(this, fromIndex, toIndex);
		}

		/// <summary>
		/// This is public here, so any caller can use it. In Java, removeRange is protected.
		/// </summary>
		public virtual void removeRange(int fromIndex, int toIndex)
		{
			ListIterator it = listIterator(fromIndex);
			for (int i = 0, n = toIndex - fromIndex; i < n; i++)
			{
				it.next();
				it.remove();
			}
		}

		public override bool Equals(object o)
		{
			if (o == this)
				return true;
			List other = o as List;
			if (other == null)
				return false;
			ListIterator e1 = listIterator();
			ListIterator e2 = other.listIterator();
			while (e1.hasNext() && e2.hasNext())
			{
				if (!JavaObjects.eq(e1.next(), e2.next()))
					return false;
			}
			return !(e1.hasNext() || e2.hasNext());
		}

		public override int GetHashCode()
		{
			int hashCode = 1;
			Iterator i = iterator();
			while (i.hasNext())
				hashCode = unchecked(31 * hashCode + JavaObjects.hash(i.next()));
			return hashCode;
		}

		// The list iterator of every AbstractList: works through get/set/add/remove(int) and fails
		// fast when the list changes behind it.
		private class Itr : ListIterator
		{
			private readonly AbstractList list;
			private int cursor;
			private int lastRet = -1;
			private int expectedModCount;

			internal Itr(AbstractList list, int index)
			{
				this.list = list;
				this.cursor = index;
				this.expectedModCount = list.modCount;
			}

			public bool hasNext()
			{
				return cursor != list.size();
			}

			public object next()
			{
				checkForComodification();
				if (cursor >= list.size())
					throw new NoSuchElementException();
				object next = list.get(cursor);
				lastRet = cursor++;
				return next;
			}

			public bool hasPrevious()
			{
				return cursor != 0;
			}

			public object previous()
			{
				checkForComodification();
				if (cursor <= 0)
					throw new NoSuchElementException();
				object previous = list.get(--cursor);
				lastRet = cursor;
				return previous;
			}

			public int nextIndex()
			{
				return cursor;
			}

			public int previousIndex()
			{
				return cursor - 1;
			}

			public void remove()
			{
				if (lastRet == -1)
					throw new java.lang.IllegalStateException();
				checkForComodification();
				list.remove(lastRet);
				if (lastRet < cursor)
					cursor--;
				lastRet = -1;
				expectedModCount = list.modCount;
			}

			public void set(object o)
			{
				if (lastRet == -1)
					throw new java.lang.IllegalStateException();
				checkForComodification();
				list.set(lastRet, o);
				expectedModCount = list.modCount;
			}

			public void add(object o)
			{
				checkForComodification();
				list.add(cursor++, o);
				lastRet = -1;
				expectedModCount = list.modCount;
			}

			private void checkForComodification()
			{
				if (list.modCount != expectedModCount)
					throw new ConcurrentModificationException();
			}
		}

		// A live view of a range of a list.
		private sealed class SubList : AbstractList
		{
			private readonly AbstractList l;
			private readonly int offset;
			private int count;
			private int expectedModCount;

			internal SubList(AbstractList list, int fromIndex, int toIndex)
			{
				if (fromIndex < 0 || toIndex > list.size() || fromIndex > toIndex)
					throw new java.lang.IndexOutOfBoundsException("fromIndex = " + fromIndex + ", toIndex = " + toIndex);
				l = list;
				offset = fromIndex;
				count = toIndex - fromIndex;
				expectedModCount = l.modCount;
			}

			private void check(int index, int limit)
			{
				if (index < 0 || index >= limit)
					throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + count);
				if (l.modCount != expectedModCount)
					throw new ConcurrentModificationException();
			}

			public override object get(int index)
			{
				check(index, count);
				return l.get(index + offset);
			}

			public override object set(int index, object element)
			{
				check(index, count);
				return l.set(index + offset, element);
			}

			public override int size()
			{
				if (l.modCount != expectedModCount)
					throw new ConcurrentModificationException();
				return count;
			}

			public override void add(int index, object element)
			{
				check(index, count + 1);
				l.add(index + offset, element);
				expectedModCount = l.modCount;
				count++;
				modCount++;
			}

			public override object remove(int index)
			{
				check(index, count);
				object result = l.remove(index + offset);
				expectedModCount = l.modCount;
				count--;
				modCount++;
				return result;
			}

			/// <summary>
			/// This stub does not check whether the backing list has changed before removing.
			/// Java's SubList does check first and throws ConcurrentModificationException.
			/// </summary>
			public override void removeRange(int fromIndex, int toIndex)
			{
				l.removeRange(fromIndex + offset, toIndex + offset);
				expectedModCount = l.modCount;
				count -= toIndex - fromIndex;
				modCount++;
			}
		}
	}

	[global::System.Serializable]
	public abstract class AbstractSet : AbstractCollection, Set
	{
		protected AbstractSet()
		{
		}

		public override bool Equals(object o)
		{
			if (o == this)
				return true;
			Set s = o as Set;
			if (s == null || s.size() != size())
				return false;
			return containsAll(s);
		}

		public override int GetHashCode()
		{
			int h = 0;
			Iterator i = iterator();
			while (i.hasNext())
				h = unchecked(h + JavaObjects.hash(i.next()));
			return h;
		}
	}

	// HashSet and TreeSet: the keys of a map whose values are all one marker.
	[global::System.Serializable]
	public abstract class MapSet : AbstractSet
	{
		internal static readonly object Present = new object();

		internal AbstractMap map;

		internal MapSet(AbstractMap map)
		{
			this.map = map;
		}

		public override Iterator iterator()
		{
			return map.keySet().iterator();
		}

		public override int size()
		{
			return map.size();
		}

		public override bool isEmpty()
		{
			return map.isEmpty();
		}

		public override bool contains(object o)
		{
			return map.containsKey(o);
		}

		public override bool add(object o)
		{
			return map.put(o, Present) == null;
		}

		public override bool remove(object o)
		{
			return map.remove(o) == Present;
		}

		public override void clear()
		{
			map.clear();
		}

		public override object MemberwiseClone()
		{
			MapSet s = (MapSet)ObjectImpl.clone(this);
			s.map = (AbstractMap)map.MemberwiseClone();
			return s;
		}
	}

	[global::System.Serializable]
	public abstract class AbstractMap : Map
	{
		protected AbstractMap()
		{
		}

		public abstract Set entrySet();

		public virtual int size()
		{
			return entrySet().size();
		}

		public virtual bool isEmpty()
		{
			return size() == 0;
		}

		public virtual bool containsValue(object value)
		{
			Iterator i = entrySet().iterator();
			while (i.hasNext())
			{
				if (JavaObjects.eq(value, ((Map.Entry)i.next()).getValue()))
					return true;
			}
			return false;
		}

		public virtual bool containsKey(object key)
		{
			return findEntry(key) != null;
		}

		public virtual object get(object key)
		{
			Map.Entry e = findEntry(key);
			return e == null ? null : e.getValue();
		}

		private Map.Entry findEntry(object key)
		{
			Iterator i = entrySet().iterator();
			while (i.hasNext())
			{
				Map.Entry e = (Map.Entry)i.next();
				if (JavaObjects.eq(key, e.getKey()))
					return e;
			}
			return null;
		}

		public virtual object put(object key, object value)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public virtual object remove(object key)
		{
			Iterator i = entrySet().iterator();
			while (i.hasNext())
			{
				Map.Entry e = (Map.Entry)i.next();
				if (JavaObjects.eq(key, e.getKey()))
				{
					object old = e.getValue();
					i.remove();
					return old;
				}
			}
			return null;
		}

		public virtual void putAll(Map t)
		{
			Iterator i = t.entrySet().iterator();
			while (i.hasNext())
			{
				Map.Entry e = (Map.Entry)i.next();
				put(e.getKey(), e.getValue());
			}
		}

		public virtual void clear()
		{
			entrySet().clear();
		}

		/// <summary>
		/// This stub builds a new view on every call. Java caches the keySet and values views, so
		/// repeated calls return the same object.
		/// </summary>
		public virtual Set keySet()
		{
			return new KeySet(this);
		}

		public virtual Collection values()
		{
			return new Values(this);
		}

		public override bool Equals(object o)
		{
			if (o == this)
				return true;
			Map t = o as Map;
			if (t == null || t.size() != size())
				return false;
			Iterator i = entrySet().iterator();
			while (i.hasNext())
			{
				Map.Entry e = (Map.Entry)i.next();
				object key = e.getKey();
				object value = e.getValue();
				if (value == null)
				{
					if (!(t.get(key) == null && t.containsKey(key)))
						return false;
				}
				else if (!value.Equals(t.get(key)))
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int h = 0;
			Iterator i = entrySet().iterator();
			while (i.hasNext())
				h = unchecked(h + i.next().GetHashCode());
			return h;
		}

		public override string ToString()
		{
			global::System.Text.StringBuilder buf = new global::System.Text.StringBuilder("{");
			Iterator i = entrySet().iterator();
			bool first = true;
			while (i.hasNext())
			{
				if (!first)
					buf.Append(", ");
				Map.Entry e = (Map.Entry)i.next();
				// A map that contains itself prints as "(this Collection)" here, while Java prints
				// "(this Map)".
				buf.Append(JavaObjects.str(e.getKey(), this)).Append('=').Append(JavaObjects.str(e.getValue(), this));
				first = false;
			}
			buf.Append("}");
			return buf.ToString();
		}

		public virtual object MemberwiseClone()
		{
			return ObjectImpl.clone(this);
		}

		// keySet() and values(): live views over entrySet().
		private sealed class KeySet : AbstractSet
		{
			private readonly Map m;

			internal KeySet(Map m)
			{
				this.m = m;
			}

			public override Iterator iterator()
			{
				return new EntryPart(m.entrySet().iterator(), true);
			}

			public override int size()
			{
				return m.size();
			}

			public override bool contains(object o)
			{
				return m.containsKey(o);
			}

			public override bool remove(object o)
			{
				if (!m.containsKey(o))
					return false;
				m.remove(o);
				return true;
			}

			public override void clear()
			{
				m.clear();
			}
		}

		private sealed class Values : AbstractCollection
		{
			private readonly Map m;

			internal Values(Map m)
			{
				this.m = m;
			}

			public override Iterator iterator()
			{
				return new EntryPart(m.entrySet().iterator(), false);
			}

			public override int size()
			{
				return m.size();
			}

			public override bool contains(object o)
			{
				return m.containsValue(o);
			}

			public override void clear()
			{
				m.clear();
			}
		}

		private sealed class EntryPart : Iterator
		{
			private readonly Iterator i;
			private readonly bool keys;

			internal EntryPart(Iterator i, bool keys)
			{
				this.i = i;
				this.keys = keys;
			}

			public bool hasNext()
			{
				return i.hasNext();
			}

			public object next()
			{
				Map.Entry e = (Map.Entry)i.next();
				return keys ? e.getKey() : e.getValue();
			}

			public void remove()
			{
				i.remove();
			}
		}
	}

	// A key/value pair as the maps hand it out; equality and hash code as Java's Map.Entry.
	[global::System.Serializable]
	internal class SimpleEntry : Map.Entry
	{
		internal object key;
		internal object value;

		internal SimpleEntry(object key, object value)
		{
			this.key = key;
			this.value = value;
		}

		public object getKey()
		{
			return key;
		}

		public object getValue()
		{
			return value;
		}

		public virtual object setValue(object v)
		{
			object old = value;
			value = v;
			return old;
		}

		public override bool Equals(object o)
		{
			Map.Entry e = o as Map.Entry;
			return e != null && JavaObjects.eq(key, e.getKey()) && JavaObjects.eq(value, e.getValue());
		}

		public override int GetHashCode()
		{
			return JavaObjects.hash(key) ^ JavaObjects.hash(value);
		}

		public override string ToString()
		{
			return StringImpl.valueOf(key) + "=" + StringImpl.valueOf(value);
		}
	}
}
