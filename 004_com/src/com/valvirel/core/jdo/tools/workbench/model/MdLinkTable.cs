namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using JdbcTable = com.valvirel.core.jdbc.metadata.JdbcTable;
	using JdbcLinkCollectionField = com.valvirel.core.jdbc.metadata.JdbcLinkCollectionField;

	/// <summary>
	/// The link (join) table of a collection, array or map field: the db-link-table extension
	/// of the field with its owner, key, value and sequence column definitions.
	/// </summary>
	public class MdLinkTable : MdTable, OpenAccess.Sdk.IDEMetaData.IMdLinkTable
	{
		private const int JDBC_CONSTRAINT = 106;
		private const int JDBC_OWNER_REF = 113;
		private const int JDBC_KEY = 114;
		private const int JDBC_VALUE = 116;
		private const int JDBC_SEQUENCE = 117;
		private const int JDBC_USE_JOIN = 128;

		private MdClass owner;
		private String keyType;
		private String valueType;
		private bool ordered;
		private JdbcLinkCollectionField linkField;

		public virtual void init(MdElement element, JdbcTable jdbcTable, String text, String comment, MdClass owner,
			String keyType, String valueType, bool ordered, JdbcLinkCollectionField linkField)
		{
			base.init(element, jdbcTable, text, comment);
			this.owner = owner;
			this.keyType = keyType;
			this.valueType = valueType;
			this.ordered = ordered;
			this.linkField = linkField;
		}

		public virtual MdClass getOwner()
		{
			return owner;
		}

		/// <summary>
		/// The column definitions of the table keyed by their part: the reference to the owner,
		/// the key (maps only), the value and the sequence (ordered collections only).
		/// </summary>
		public virtual java.util.Hashtable _getLinkTableCols()
		{
			java.util.Hashtable cols = new java.util.Hashtable();
			String db = owner != null ? owner.getSelectedDB() : null;
			cols.put("Owner", column(JDBC_OWNER_REF, db));
			if (keyType != null)
				cols.put("Key", column(JDBC_KEY, db));
			cols.put("Value", column(JDBC_VALUE, db));
			if (ordered)
				cols.put("Sequence", column(JDBC_SEQUENCE, db));
			return cols;
		}

		private MdColumn column(int key, String db)
		{
			MdElement part = XmlUtils.findOrCreateExtension(element, key);
			if (part.getParent() == null)
				element.addContent(part);
			return new MdColumn(XmlUtils.findOrCreateColElement(part, db));
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcDoNotCreateTable()
		{
			return getJdbcDoNotCreateTable();
		}

		public virtual void _setJdbcDoNotCreateTable(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcDoNotCreateTable((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcUseJoin()
		{
			MdValue v = new MdValue(XmlUtils.getExtension(element, JDBC_USE_JOIN));
			v.setPickList(PickLists.JDBC_USE_JOIN);
			return v;
		}

		public virtual void _setJdbcUseJoin(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			XmlUtils.setExtension(element, JDBC_USE_JOIN, v.getText());
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcConstraint()
		{
			MdValue v = new MdValue(XmlUtils.getExtension(element, JDBC_CONSTRAINT));
			v.setOnlyFromPickList(false);
			return v;
		}

		public virtual void _setJdbcConstraint(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			XmlUtils.setExtension(element, JDBC_CONSTRAINT, v.getText());
		}

		/// <summary>
		/// Writes the name of the compiled link table into the element when none is set, so the
		/// mapping keeps using the same table.
		/// </summary>
		public virtual void writeMappingsToMetaData()
		{
			if (getTableNameStr() == null && getDefTableName() != null)
				setTableNameStr(getDefTableName());
		}
	}
}
