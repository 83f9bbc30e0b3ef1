// Stand-in for the J# class library (vjslib) interfaces of java.util (Iterator, ListIterator,
// Enumeration, Collection, List, Set, SortedSet, Map with Map.Entry, SortedMap, Comparator,
// EventListener), which no registry serves. equals/hashCode of Java are System.Object's
// Equals/GetHashCode, as in J#.
namespace java.util
{
	public interface Iterator
	{
		bool hasNext();
		object next();
		void remove();
	}

	public interface ListIterator : Iterator
	{
		bool hasPrevious();
		object previous();
		int nextIndex();
		int previousIndex();
		void set(object o);
		void add(object o);
	}

	public interface Enumeration
	{
		bool hasMoreElements();
		object nextElement();
	}

	public interface Collection
	{
		int size();
		bool isEmpty();
		bool contains(object o);
		Iterator iterator();
		object[] toArray();
		object[] toArray(object[] a);
		bool add(object o);
		bool remove(object o);
		bool containsAll(Collection c);
		bool addAll(Collection c);
		bool removeAll(Collection c);
		bool retainAll(Collection c);
		void clear();
	}

	public interface List : Collection
	{
		object get(int index);
		object set(int index, object element);
		void add(int index, object element);
		object remove(int index);
		bool addAll(int index, Collection c);
		int indexOf(object o);
		int lastIndexOf(object o);
		ListIterator listIterator();
		ListIterator listIterator(int index);
		List subList(int fromIndex, int toIndex);
	}

	public interface Set : Collection
	{
	}

	public interface SortedSet : Set
	{
		Comparator comparator();
		object first();
		object last();
	}

	public interface Map
	{
		int size();
		bool isEmpty();
		bool containsKey(object key);
		bool containsValue(object value);
		object get(object key);
		object put(object key, object value);
		object remove(object key);
		void putAll(Map t);
		void clear();
		Set keySet();
		Collection values();
		Set entrySet();

		// Map.Entry, nested in the interface as in vjslib (this nesting is why this project is
		// compiled as C# 8).
		public interface Entry
		{
			object getKey();
			object getValue();
			object setValue(object value);
		}
	}

	public interface SortedMap : Map
	{
		Comparator comparator();
		object firstKey();
		object lastKey();
	}

	public interface Comparator
	{
		int compare(object o1, object o2);
	}

	public interface EventListener
	{
	}
}
