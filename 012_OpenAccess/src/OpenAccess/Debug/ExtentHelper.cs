/*
 * Static debugging helpers that reach behind the extent, query-result and object-scope interfaces
 * by casting them to their concrete runtime classes, so each accepts only instances of those
 * classes.
 */
using System;
using OpenAccess.RT;


namespace OpenAccess.Debug {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ExtentHelper {

        public static IExtent GetExtent(IObjectScope os, System.Type typ) {
            return new ExtentImpl((ObjectScope)os, typ);
        }

        public static IObjectScope GetObjectScope(IExtent ext) {
            return ((ExtentImpl)ext).ObjectScope;
        }

        public static int GetPrefetch(IDBObjectEnumerator en) {

            return 0;
        }

        public static void SetCacheable(IQueryResult res, bool value) {
            ((QueryResult)res).Query.setCacheable(value);
        }

        /// <summary>
        /// Types become Class objects one to one and in the same order; an empty array sends an
        /// empty array, and a null one throws at types.Length.
        /// </summary>
        public static void SetEvictionTypes(IQueryResult res, System.Type[] types) {
            OpenAccess.Reflect.Class[] classes = new OpenAccess.Reflect.Class[types.Length];
            for (int i = 0; i<classes.Length; i++) {
                classes[i] = ClassHelper.FromType(types[i]);
            }
            ((QueryResult)res).Query.setEvictionClasses(classes, true);
        }
    }
}
