using ArrayList = System.Collections.ArrayList;
using OpenAccess.Sdk.CodeModelWrapper;

using com.valvirel.core.jdbc.metadata;
using ClassHelper = com.valvirel.core.util.classhelper.ClassHelper;
using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;

namespace com.valvirel.core.jdo.tools.workbench.model{
	/// <summary>
	/// Model of a special field auto generated in pc classes with DATASTORE identity. 
	/// </summary>
	public class MdDatastorePKField:MdSpecialField {

		/// <summary>
		/// Standard dialog help for datastore pk field.
		/// </summary>
		private const string DIALOG_HELP = "The default primary key column for a datastore identity " +
			"class is a SQL INTEGER but can be changed to any int compatible column " +
			"(e.g. SMALLINT or BYTE). Primary key values are provided by a key " +
			"generator. The default key generator (HIGHLOW) uses a last used " +
			"number table to generate new numbers. User written key generators are " +
			"also supported. Use the class properties window to change the identity " +
			"type or configure key generation for this class.";

		public override void analyze() {
			base.analyze();
			// Category 1 places this field with the special fields when sorting or grouping.
			category=1;
		}

		/// <summary>
		/// We have been deleted and are in the process of recursively updating
		/// the model. Return true if this is the last child of the parent element
		/// so the parent element can remove itself. The primary key element needs
		/// to auto add its parent element so its always there.
		/// </summary>
		public virtual bool checkEmpty() {
			// True only when the element holds no content at all, not even text or comments.
			return element.getContentSize() == 0;
		}

		/// <returns> "&lt;pk&gt;"; </returns>
		public override string getName() {
			return "<pk>";
		}

		/// <returns> "int"; </returns>
		public override string getTypeStr() {
			return "int";
		}

		/// <returns> "int"; </returns>
		public override string getShortTypeStr() {
			return "int";
		}

		/// <summary>
		/// Is this the primary key field?
		/// </summary>
		public override bool isPrimaryKeyField() {
			return true;
		}

		/// <summary>
		/// Always returns true.
		/// </summary>
		public override MdValue getPrimaryKey() {
			// The value has no stored text; "true" is only its default, so the field always reads
			// as a primary key.
			MdValue v = createMdValue(null);
			v.setDefText("true");
			return v;
		}

		/// <summary>
		/// Set the link to the primary key column of the class table. 
		/// </summary>
		public override void setClassMetaData(ClassMetaData classMetaData) {
			// Without a column model there is nothing to link, so the call is ignored.
			if (col == null) return;
			if (classMetaData == null) {
				col.setJdbcColumn(null);
			} else {
				// A missing table or store class clears the column link instead of keeping a stale
				// one.
				JdbcClass c = (JdbcClass)(classMetaData.storeClass);
				if (c != null && c.table != null) {
					// Only the first pk column is linked; a datastore identity class has one int
					// key column.
					col.setJdbcColumn(c.table.pk[0]);
				} else {
					col.setJdbcColumn(null);
				}
			}
		}

		/// <returns> DIALOG_HELP; </returns>

		public override string getDialogHelp() {
			// VDS data stores get a short help text, since the key column and generator text does
			// not apply.
			if (mdClass.getMdDataStore().isVds())
				return "VDS pk";
			return DIALOG_HELP;
		}

		/// <returns> "Automatically added primary key column for datastore identity";
		/// </returns>
		public override string getGenericTypeStr() {
			return "Automatically added primary key column for datastore identity";
		}

		/// <returns> image resource needed for displaying in a tree 
		/// </returns>
		public override string getTreeIcon() {
			return ICON_PRIMARY_KEY;
		}

	}
}
