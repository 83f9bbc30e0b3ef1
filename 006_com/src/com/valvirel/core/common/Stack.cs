/*
 * Holds object references in one array and hands them out from the front: pop reads at
 * currentIndex and moves it forward, while aw counts the entries still held.
 */
using System;
using java.lang;
namespace com.valvirel.core.common
{
	
	public class Stack
	{
        public object[] m_baseArray;
		private int aw;
        private int currentIndex;
		
		public virtual System.Object pop()
		{
			aw--;
			return m_baseArray[currentIndex++];
		}
        
        public virtual void pop(int count) {
            currentIndex += count;
            aw -= count;
        }

		public virtual void  add(System.Object[] data, int amountToAdd)
		{
			if ((m_baseArray == null) || (aw == 0))
			{
                // An empty stack adopts the caller's array itself rather than copying it.
                m_baseArray = data;
				aw = amountToAdd;
				currentIndex = 0;
			}
			else
			{
                // Grows only when the free tail after the held entries is too small; e.g. length
                // 10, currentIndex 4, aw 5, adding 3 gives length 13.
                if ((m_baseArray.Length - currentIndex - aw) < amountToAdd)
				{
					System.Object[] temp_array = new System.Object[m_baseArray.Length + amountToAdd];
					System.Array.Copy(m_baseArray, currentIndex, temp_array, currentIndex, aw);
                    m_baseArray = temp_array;
				}
                java.lang.System.arraycopy(data, 0, m_baseArray, currentIndex + aw, amountToAdd);
                aw += amountToAdd;
			}
            
		}
		
		public virtual int size()
		{
			return aw;
		}
		
		public virtual bool isEmpty()
		{
			return aw == 0;
		}
		
		public virtual void  clear()
		{
			aw = 0;
			currentIndex = 0;
		}
		
		public virtual void  close()
		{
            m_baseArray = null;
			aw = 0;
			currentIndex = 0;
		}
	}
}
