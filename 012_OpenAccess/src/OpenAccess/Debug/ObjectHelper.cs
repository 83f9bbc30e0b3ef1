/*
 * Static checks on an object's persistence state, plus lookup of the object scope the object
 * belongs to.
 */
using OpenAccess.RT;

namespace OpenAccess.Debug {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ObjectHelper {

        public static bool IsPersistent(object obj) {
            return OpenAccess.RT.Helper.isPersistent(obj);
        }

        public static bool IsTransactional(object obj) {
            return OpenAccess.RT.Helper.isTransactional(obj);
        }

        /// <summary>
        /// True only for an object that has a scope, is not hollow, is persistent, and is neither
        /// transactional, new, deleted nor dirty; with no scope the answer is false before any
        /// state is read.
        /// </summary>
        public static bool IsPersistentNonTransactional(object obj) {
            IObjectScope os = GetObjectScope(obj);
            if(os==null) return false;
            return (!((IObjectContext)os).IsHollow(obj) && OpenAccess.RT.Helper.isPersistent(obj) && !OpenAccess.RT.Helper.isTransactional(obj)
                     && !OpenAccess.RT.Helper.isNew(obj) && !OpenAccess.RT.Helper.isDeleted(obj) && !OpenAccess.RT.Helper.isDirty(obj)); }

        public static IObjectScope GetObjectScope(object obj) {
            OpenAccess.RT.PersistenceManager pm = OpenAccess.RT.Helper.getPersistenceManager(obj);
            if(pm==null) return null;
            // The scope is kept as the persistence manager's user object, so a manager with
            // another kind of user object makes this cast throw.
            return (IObjectScope)pm.getUserObject();
        }
    }
     
}
