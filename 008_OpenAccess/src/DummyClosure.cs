/*
 * Empty filtering closure used when no object scope is found. It enumerates a list that nothing
 * fills and reports a count of zero. Calculate returns the same instance without reading the
 * roots.
 */
using System;
using System.Collections;
using OpenAccess.SPI;

namespace OpenAccess
{
    internal class DummyClosure : IFilteringClosure
    {
        public IEnumerator GetEnumerator()
        {
            return content.GetEnumerator();
        }

        public IEnumerator GetRoots()
        {
            return content.GetEnumerator();
        }

        public int GetCount()
        {
            return 0;
        }

        public bool IsSynchronized()
        {
            return false;
        }

        public Object GetSyncRoot()
        {
            return content;
        }

        public void CopyTo(Array arr, int index)
        {
            content.CopyTo(arr, index);
        }

        public IFilteringClosure Calculate(IEnumerator e)
        {
            return this;
        }

        private IList content = new ArrayList();
    }
}
