using System;
using System.Collections;

namespace OpenAccess {

    /// <summary>
    /// An enumerator that can also move by an offset and to the end of its results.
    /// </summary>
    public interface IMovableEnumerator : IEnumerator, IDisposable {

        /// <summary>
        /// Moves by the given number of positions; false when that leaves the results.
        /// </summary>
        bool Move(int relative);

        void MoveToEnd();

        int Count {
            get;
        }
    }
}
