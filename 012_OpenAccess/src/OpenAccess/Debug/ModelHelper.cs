/*
 * Builds debugging views of the persistent model reachable from an object scope, going through the
 * scope's persistence manager to its model metadata.
 */
using OpenAccess.RT;

using com.valvirel.core.jdo;
using com.valvirel.core.metadata;

namespace OpenAccess.Debug
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ModelHelper
    {
        /// <summary>
        /// Unwraps the scope's persistence manager: a proxy yields its real manager, otherwise the
        /// manager itself is used when it is the implementation class, and null when it is not.
        /// </summary>
        private static ValvirelPersistenceManagerImp GetPM(IObjectScope os) {
            ValvirelPersistenceManagerImp pmImpl;
            ValvirelPersistenceManager pm = (ValvirelPersistenceManager)ObjectScopeHelper.GetPersistenceManager(os);
            com.valvirel.core.jdo.PMProxy proxy = pm as PMProxy;
            if (proxy != null) {
                pmImpl = (ValvirelPersistenceManagerImp)proxy.getRealPM();
            } else {
                pmImpl = pm as ValvirelPersistenceManagerImp;
            }
            return pmImpl;
        }
        

        [System.Obsolete("Temporary Metadata entry. Will be removed later!")]
        public static ClassMetaData[] GetModel(IObjectScope os)
        {
            ValvirelPersistenceManagerImp pmImp=GetPM(os);
            ModelMetaData model = pmImp.modelMetaData;
            // Creates one ClassMetaData per model class, in model order; each view builds its own
            // base-class chain, so a base class shared by several classes is wrapped several
            // times.
            int clsCount = model.classes.Length;
            ClassMetaData[] clsDataArray = new ClassMetaData[clsCount];
            for(int i=0; i<clsCount; i++) {
                clsDataArray[i] = new ClassMetaData(model.classes[i]);
            }
            return clsDataArray;
        }

    } // class ModelHelper
}
