using System;
namespace com.valvirel.core.util
{
	/// <summary>
	/// Growable array of int, an ArrayList without boxing.
	/// </summary>
	public sealed class IntArray
	{
		private int[] data;
		private int size_;

		public IntArray() : this(16)
		{
		}

		public IntArray(int capacity)
		{
			data = new int[capacity < 1 ? 1 : capacity];
		}

		public void add(int x)
		{
			if (size_ == data.Length)
			{
				int[] a = new int[data.Length * 2];
				Array.Copy(data, 0, a, 0, size_);
				data = a;
			}
			data[size_++] = x;
		}

		public int get(int i)
		{
			if (i >= size_)
			{
				throw new java.lang.IndexOutOfBoundsException("Index: " + i + ", Size: " + size_);
			}
			return data[i];
		}

		public int size()
		{
			return size_;
		}

		public void clear()
		{
			size_ = 0;
		}

		/// <summary>
		/// A copy of the values added so far, exactly size() long.
		/// </summary>
		public int[] toArray()
		{
			int[] a = new int[size_];
			Array.Copy(data, 0, a, 0, size_);
			return a;
		}
	}
}
