namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    using System;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;

    /// <summary>
    /// One row of the class view: a table of the database and what it becomes (a class, a link
    /// table, a map or nothing), and the name of its class.
    /// </summary>
    internal class DataBind
    {
        /// <summary>The names of TreeLevel2's actions, by their number.</summary>
        internal static readonly string[] Actions = new string[] { "Ignore", "Class", "Link Table", "Map" };

        private TreeLevel2 treeLevel2;

        internal DataBind(TreeLevel2 _treeLevel2)
        {
            treeLevel2 = _treeLevel2;
        }

        internal TreeLevel2 TreeLevel2
        {
            get { return treeLevel2; }
        }

        public string Table
        {
            get { return Helper.GetNodeName(treeLevel2); }
        }

        public string Action
        {
            get
            {
                int action = treeLevel2.getAction();
                return action >= 0 && action < Actions.Length ? Actions[action] : action.ToString();
            }
            set
            {
                int action = Array.IndexOf(Actions, value);
                if (action >= 0 && action != treeLevel2.getAction())
                    treeLevel2.setAction(action);
            }
        }

        public string Class
        {
            get
            {
                GenClass genClass = treeLevel2.getGenClass();
                return genClass == null ? "" : genClass.getName();
            }
            set
            {
                GenClass genClass = treeLevel2.getGenClass();
                if (genClass != null && value != null && value.Length > 0)
                    genClass.setName(value);
            }
        }
    }
}
