/*
 * Wraps a filtering closure as an IEnumerable so callers can foreach over the collected objects.
 * Each GetEnumerator call delegates to the closure fixed at construction.
 */
using OpenAccess;
using System.Collections;
using OpenAccess.SPI;

namespace OpenAccess
{
    internal class FGEnumerable : IEnumerable
    {
        private IFilteringClosure filteringClosure = null;

        public FGEnumerable(IFilteringClosure _filteringClosure)
        {
            filteringClosure = _filteringClosure;
        }

        #region interface IEnumerable

        public IEnumerator GetEnumerator()
        {
            return filteringClosure.GetEnumerator();
        }

        #endregion
    }
}
