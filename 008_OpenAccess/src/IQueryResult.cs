using System;
using System.Collections;

namespace OpenAccess {

    /// <summary>
    /// The result of a query; the query runs on first access. Dispose releases it.
    /// </summary>
    public interface IQueryResult : IList, IDisposable {

        IQueryResult Prefetch(int count);

        new IMovableEnumerator GetEnumerator();
    }
}
