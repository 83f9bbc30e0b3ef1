namespace com.valvirel.core.jdbc.fetch
{
    using com.valvirel.core.common;
    using com.valvirel.core.jdbc.metadata;
    using com.valvirel.core.jdbc.sql.exp;
    using com.valvirel.core.metadata;
    using com.valvirel.core.server;
    using OpenAccess.RT.sql;

    public class FopGetCollection : FetchOp
    {
        private FetchOpData src;
        private JdbcCollectionField colField;
        private SelectExp owningSe;
        private int refLevel;
        private FetchGroupField fgField;
        private FetchPlanIF fPlan;

        public FopGetCollection(FetchSpec spec, FetchOpData src, JdbcCollectionField colField, SelectExp owningSe, int refLevel, FetchGroupField fgField, FetchPlanIF fPlan) : base(spec)
        {
            this.src = src;
            this.colField = colField;
            this.owningSe = owningSe;
            this.refLevel = refLevel;
            this.fgField = fgField;
            this.fPlan = fPlan;
        }

        public override object getResult(FetchResult fetchResult)
        {
            return base.getResult(fetchResult);
        }

        /// <summary>
        /// No columns are added to the select list; the collection is loaded from its own query in
        /// fetch().
        /// </summary>
        public override SqlExp init(SelectExp root)
        {
            return null;
        }

        public override void fetch(FetchResult fetchResult, StateContainer stateContainer)
        {
            OID oid = src.getOID(fetchResult);
            // No owner object on this row means there is no collection to load.
            if (oid == null)
            {
                return;
            }
            State state = src.getState(fetchResult);
            // Only owners whose class is the collection field's class or a subclass of it have
            // this field.
            if ((state != null) && state.getClassMetaData().isAncestorOrSelf(colField.fmd.classMetaData))
            {
                // A field already present in the state is not loaded again, so rows repeating the
                // same owner do not reload the collection.
                if (!state.containsField(colField.fmd.stateFieldNo))
                {
                    // The state is given an empty collection first, so the field counts as present
                    // even if the single fetch finds no elements.
                    colField.fillStateWithEmpty(state);
                    colField.fetchSingleFetch(fetchResult, stateContainer, new object[] {oid}, state, owningSe, refLevel, src, fgField, fPlan);
                }
            }
        }

        public override void fetchPass2(FetchResult fetchResult, object[] @params, StateContainer stateContainer)
        {}

        public override string getDescription()
        {
            return colField.fmd.name;
        }

        public override FetchOpData getOutputData()
        {
            return null;
        }
    }
}
