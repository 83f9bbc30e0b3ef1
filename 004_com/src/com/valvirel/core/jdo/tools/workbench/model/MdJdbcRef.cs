namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using JdbcColumn = com.valvirel.core.jdbc.metadata.JdbcColumn;

	/// <summary>
	/// The columns of a reference from a table to the table of another class (a reference
	/// field, a polymorphic reference or the join of a subclass table to its superclass table).
	/// One column definition is kept per compiled column, in db-column extensions of the
	/// referencing element.
	/// </summary>
	public class MdJdbcRef : GraphColumnRef
	{
		private MdElement element;
		private MdTable srcTable;
		private MdClass refClass;
		private MdTable destTable;
		private MdDataStore dataStore;
		private MdPackage mdPackage;
		private MdColumn[] refCols = new MdColumn[0];
		private bool ignoreJoin;

		/// <summary>
		/// Builds a column definition for each of cols (a single one when cols is null), taken
		/// from the db-column extensions of element for the selected database.
		/// </summary>
		public virtual void init(MdElement element, MdTable srcTable, MdClass refClass, MdTable destTable,
			MdDataStore dataStore, MdPackage mdPackage, JdbcColumn[] cols)
		{
			this.element = element;
			this.srcTable = srcTable;
			this.refClass = refClass;
			this.destTable = destTable;
			this.dataStore = dataStore;
			this.mdPackage = mdPackage;
			String db = dataStore != null ? dataStore.getSelectedDBImp() : null;
			int n = cols == null ? 1 : cols.Length;
			refCols = new MdColumn[n];
			java.util.List defs = XmlUtils.findExtensions(element, 104);
			for (int i = 0; i < n; i++)
			{
				MdElement ce = i == 0 ? XmlUtils.findOrCreateColElement(element, db)
					: (i < defs.size() ? (MdElement)defs.get(i) : XmlUtils.createExtension(104, element));
				refCols[i] = new MdColumn(ce);
				refCols[i].setJdbcColumn(cols != null ? cols[i] : null);
				refCols[i].setTable(srcTable);
			}
		}

		public virtual void setIgnoreJoin(bool ignoreJoin)
		{
			this.ignoreJoin = ignoreJoin;
		}

		public virtual bool isIgnoreJoin()
		{
			return ignoreJoin;
		}

		public virtual MdColumn[] getRefCols()
		{
			return refCols;
		}

		/// <summary>
		/// Adds the reference columns to the table and records the reference on it.
		/// </summary>
		public virtual void addColsToTable(MdTable table)
		{
			for (int i = 0; i < refCols.Length; i++)
			{
				refCols[i].setTable(table);
				table.addCol(refCols[i]);
			}
			srcTable = table;
			table.addRef(this);
		}

		/// <summary>
		/// Writes the names of the compiled columns into the element.
		/// </summary>
		public virtual void writeMappingsToMetaData()
		{
			for (int i = 0; i < refCols.Length; i++)
				refCols[i].writeNameToMetaData();
		}

		public virtual GraphTable getSrcTable()
		{
			return srcTable;
		}

		public virtual GraphTable getDestTable()
		{
			return destTable;
		}

		public virtual GraphColumn[] getSrcColumns()
		{
			return refCols;
		}

		public virtual GraphColumn[] getDestColumns()
		{
			return destTable != null ? destTable.getPkCols() : new GraphColumn[0];
		}

		public virtual String getComment()
		{
			return refClass != null ? "Reference to " + refClass.getQName() : null;
		}

		public virtual bool isOneToMany()
		{
			return false;
		}
	}
}
