/*
 * A GraphColumn that only carries a fixed text: it has no DDL, no table or comment, and is never a
 * primary key.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	
	
	public class DotDotDotColumn : GraphColumn
	{
        /// <summary>
        /// Shared instances, one showing "..." and one showing empty text.
        /// </summary>
        public static readonly DotDotDotColumn INSTANCE = new DotDotDotColumn("...");
        public static readonly DotDotDotColumn SPACE_INSTANCE = new DotDotDotColumn("");

        private System.String text;

        public DotDotDotColumn(System.String text)
        {
            this.text = text;
        }

        public virtual System.String getColumnName()
        {
            return text;
        }

        public virtual System.String getSqlDDL()
        {
            return "";
        }

        public virtual GraphTable getTable()
        {
            return null;
        }

        public virtual System.String getComment()
        {
            return null;
        }

        public virtual bool isPrimaryKey()
        {
            return false;
        }
	}
	
	
	
}
