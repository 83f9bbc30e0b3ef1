// Stand-in for the J# class library (vjslib) types java.util.Collections and Arrays, which no
// registry serves.
namespace java.util
{
	public sealed class Collections
	{
		private Collections()
		{
		}

		public static readonly Set EMPTY_SET = new UnmodifiableSet(new HashSet());
		public static readonly List EMPTY_LIST = new UnmodifiableList(new ArrayList(0));

		// Stable merge sort by natural ordering (Comparable, strings as Java orders them).
		public static void sort(List list)
		{
			sort(list, null);
		}

		public static void sort(List list, Comparator c)
		{
			object[] a = list.toArray();
			Arrays.sort(a, c);
			ListIterator i = list.listIterator();
			for (int j = 0; j < a.Length; j++)
			{
				i.next();
				i.set(a[j]);
			}
		}

		public static Set unmodifiableSet(Set s)
		{
			if (s == null)
				throw new java.lang.NullPointerException();
			return new UnmodifiableSet(s);
		}

		public static Collection unmodifiableCollection(Collection c)
		{
			if (c == null)
				throw new java.lang.NullPointerException();
			return new UnmodifiableCollection(c);
		}

		public static List unmodifiableList(List l)
		{
			if (l == null)
				throw new java.lang.NullPointerException();
			return new UnmodifiableList(l);
		}

		public static Enumeration enumeration(Collection c)
		{
			return new IteratorEnumeration(c.iterator());
		}

		// Read-only views: every change is refused with UnsupportedOperationException.
		[global::System.Serializable]
		private class UnmodifiableCollection : Collection, java.io.Serializable
		{
			internal readonly Collection c;

			internal UnmodifiableCollection(Collection c)
			{
				this.c = c;
			}

			public int size() { return c.size(); }
			public bool isEmpty() { return c.isEmpty(); }
			public bool contains(object o) { return c.contains(o); }
			public object[] toArray() { return c.toArray(); }
			public object[] toArray(object[] a) { return c.toArray(a); }
			public bool containsAll(Collection coll) { return c.containsAll(coll); }
			public Iterator iterator() { return new UnmodifiableIterator(c.iterator()); }
			public bool add(object o) { throw new java.lang.UnsupportedOperationException(); }
			public bool remove(object o) { throw new java.lang.UnsupportedOperationException(); }
			public bool addAll(Collection coll) { throw new java.lang.UnsupportedOperationException(); }
			public bool removeAll(Collection coll) { throw new java.lang.UnsupportedOperationException(); }
			public bool retainAll(Collection coll) { throw new java.lang.UnsupportedOperationException(); }
			public void clear() { throw new java.lang.UnsupportedOperationException(); }
			public override string ToString() { return c.ToString(); }
		}

		[global::System.Serializable]
		private sealed class UnmodifiableSet : UnmodifiableCollection, Set
		{
			internal UnmodifiableSet(Set s) : base(s)
			{
			}

			public override bool Equals(object o) { return o == this || c.Equals(o); }
			public override int GetHashCode() { return c.GetHashCode(); }
		}

		[global::System.Serializable]
		private sealed class UnmodifiableList : UnmodifiableCollection, List
		{
			private readonly List list;

			internal UnmodifiableList(List list) : base(list)
			{
				this.list = list;
			}

			public object get(int index) { return list.get(index); }
			public int indexOf(object o) { return list.indexOf(o); }
			public int lastIndexOf(object o) { return list.lastIndexOf(o); }
			public object set(int index, object element) { throw new java.lang.UnsupportedOperationException(); }
			public void add(int index, object element) { throw new java.lang.UnsupportedOperationException(); }
			public object remove(int index) { throw new java.lang.UnsupportedOperationException(); }
			public bool addAll(int index, Collection c) { throw new java.lang.UnsupportedOperationException(); }
			public ListIterator listIterator() { return listIterator(0); }
			public ListIterator listIterator(int index) { return new UnmodifiableIterator(list.listIterator(index)); }
			public List subList(int fromIndex, int toIndex) { return new UnmodifiableList(list.subList(fromIndex, toIndex)); }
			public override bool Equals(object o) { return o == this || list.Equals(o); }
			public override int GetHashCode() { return list.GetHashCode(); }
		}

		private sealed class UnmodifiableIterator : ListIterator
		{
			private readonly Iterator i;

			internal UnmodifiableIterator(Iterator i)
			{
				this.i = i;
			}

			public bool hasNext() { return i.hasNext(); }
			public object next() { return i.next(); }
			public bool hasPrevious() { return ((ListIterator)i).hasPrevious(); }
			public object previous() { return ((ListIterator)i).previous(); }
			public int nextIndex() { return ((ListIterator)i).nextIndex(); }
			public int previousIndex() { return ((ListIterator)i).previousIndex(); }
			public void remove() { throw new java.lang.UnsupportedOperationException(); }
			public void set(object o) { throw new java.lang.UnsupportedOperationException(); }
			public void add(object o) { throw new java.lang.UnsupportedOperationException(); }
		}
	}

	public sealed class Arrays
	{
		private Arrays()
		{
		}

		// A fixed-size list backed by the array: set writes through, add and remove are refused.
		public static List asList(object[] a)
		{
			if (a == null)
				throw new java.lang.NullPointerException();
			return new ArrayView(a);
		}

		public static void sort(object[] a)
		{
			sort(a, null);
		}

		// Stable merge sort, as Java's.
		public static void sort(object[] a, Comparator c)
		{
			object[] aux = (object[])a.Clone();
			mergeSort(aux, a, 0, a.Length, c);
		}

		private static void mergeSort(object[] src, object[] dest, int low, int high, Comparator c)
		{
			int length = high - low;
			if (length < 7)
			{
				for (int i = low; i < high; i++)
				{
					for (int j = i; j > low && JavaObjects.compare(dest[j - 1], dest[j], c) > 0; j--)
					{
						object t = dest[j];
						dest[j] = dest[j - 1];
						dest[j - 1] = t;
					}
				}
				return;
			}
			int mid = (low + high) >> 1;
			mergeSort(dest, src, low, mid, c);
			mergeSort(dest, src, mid, high, c);
			if (JavaObjects.compare(src[mid - 1], src[mid], c) <= 0)
			{
				global::System.Array.Copy(src, low, dest, low, length);
				return;
			}
			for (int i = low, p = low, q = mid; i < high; i++)
			{
				if (q >= high || p < mid && JavaObjects.compare(src[p], src[q], c) <= 0)
					dest[i] = src[p++];
				else
					dest[i] = src[q++];
			}
		}

		[global::System.Serializable]
		private sealed class ArrayView : AbstractList, java.io.Serializable
		{
			private readonly object[] a;

			internal ArrayView(object[] a)
			{
				this.a = a;
			}

			public override int size()
			{
				return a.Length;
			}

			public override object[] toArray()
			{
				return (object[])a.Clone();
			}

			public override object get(int index)
			{
				if (index < 0 || index >= a.Length)
					throw new java.lang.ArrayIndexOutOfBoundsException(index);
				return a[index];
			}

			public override object set(int index, object element)
			{
				object old = get(index);
				a[index] = element;
				return old;
			}
		}
	}
}
