/*
 * Sorts an index range in place with a median-of-three quicksort, leaving element access to
 * subclasses through compare and swap; ranges of three or fewer are sorted directly.
 */
using java.lang;
namespace com.valvirel.core.common
{
	public abstract class SortableBase
	{
		
		/// <summary>
		/// Number of elements sort() covers, indices 0 to size-1; with 0 the range is empty and
		/// nothing moves.
		/// </summary>
		public int size;
		public virtual void  sort()
		{
			quicksort(0, size - 1);
		}
		public virtual void  sort(int min, int max)
		{
			quicksort(min, max);
		}
		
		
		
		private void  quicksort(int left, int right)
		{
			int n = right - left + 1;
			if (n <= 3)
				manualSort(left, right, n);
			else
			{
				// Median-of-three leaves left ≤ pivot ≤ right and parks the pivot at right-1, so
				// partition's scans stop without bounds checks.
				int p = median(left, right);
				int j = partition(left, right, p);
				quicksort(left, j - 1);
				quicksort(j + 1, right);
			}
		}
		
		private void  manualSort(int left, int right, int size)
		{
			if (size <= 1)
				return ;
			if (size == 2)
			{
				if (compare(left, right) > 0)
					swap(left, right);
				return ;
			}
			if (compare(left, right - 1) > 0)
				swap(left, right - 1);
			if (compare(left, right) > 0)
				swap(left, right);
			if (compare(left + 1, right) > 0)
				swap(left + 1, right);
		}
		
		private int median(int left, int right)
		{
			int center = (left + right) / 2;
			if (compare(left, center) > 0)
				swap(left, center);
			if (compare(left, right) > 0)
				swap(left, right);
			if (compare(center, right) > 0)
				swap(center, right);
			swap(center, right - 1);
			return right - 1;
		}
		
		private int partition(int left, int right, int pivotIndex)
		{
			int j = right - 1;
			int i = left;
			while (true)
			{
				while (compare(++i, pivotIndex) < 0)
				{
				}
				while (compare(--j, pivotIndex) > 0)
				{
				}
				if (i >= j)
					break;
				swap(i, j);
			}
			
			// Puts the pivot into its final slot i.
			swap(i, right - 1);
			return i;
		}
		
		public abstract int compare(int a, int b);
		
		public abstract void  swap(int index1, int index2);
	}
}
