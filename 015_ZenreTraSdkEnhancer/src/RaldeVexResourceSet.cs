/*
 * Reads resources from a stream and exposes the base ResourceSet's protected name-to-value
 * Hashtable through Table.
 */
using System.Resources;
using System.IO;
using System.Collections;

namespace ZenreTra.Sdk.Enhancer {
    internal class RaldeVexResourceSet : ResourceSet {
        internal RaldeVexResourceSet(Stream stream): base(stream) {
        }

        internal Hashtable Table {
            get {
                return base.Table;
            }
        }
    }
}
