namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
	using System;
	using Enumeration = java.util.Enumeration;
	using JdbcColumn = com.valvirel.core.jdbc.metadata.JdbcColumn;
	using JdbcConstraint = com.valvirel.core.jdbc.metadata.JdbcConstraint;
	using JdbcTable = com.valvirel.core.jdbc.metadata.JdbcTable;
	using GenClass = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass;
	using GenField = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField;
	using GenListType = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenListType;

	public partial class TreeGenModel
	{
		/// <summary>
		/// Proposes the mapping of the tables read by buildClasses: a table that only links two
		/// other tables (two foreign keys covering all of its columns) becomes a list field of the
		/// first referenced class; every other table becomes a class, and each of its foreign
		/// keys a reference field to the referenced class, mapped onto the referenced primary key.
		/// </summary>
		public virtual void mapClasses()
		{
			java.util.List nodes = new java.util.ArrayList();
			for (Enumeration e = treeLevel1.children(); e.hasMoreElements(); )
			{
				TreeLevel2 node = (TreeLevel2) e.nextElement();
				nodes.add(node);
				bool link = isLinkTable(node.getTreeTable().getJdbcTable());
				node.setAction(link ? TreeLevel2.ACTION_LINK : TreeLevel2.ACTION_CLASS, false);
			}
			for (int i = 0; i < nodes.size(); i++)
			{
				TreeLevel2 node = (TreeLevel2) nodes.get(i);
				JdbcTable table = node.getTreeTable().getJdbcTable();
				if (table.constraints == null)
					continue;
				if (node.getAction() == TreeLevel2.ACTION_LINK)
				{
					GenClass owner = getMappedClass(table.constraints[0].dest);
					GenClass value = getMappedClass(table.constraints[1].dest);
					if (owner == null || value == null)
						continue;
					GenField linkField = node.getLinkField();
					linkField.setGenClass(owner);
					((GenListType) linkField.getGenType()).setGenType(value);
					linkfieldsCols(table.constraints[0].srcCols, owner, linkField, "Owner");
					linkfieldsCols(table.constraints[1].srcCols, value, linkField, "Value");
					continue;
				}
				GenClass genClass = node.getGenClass();
				for (int j = 0; j < table.constraints.Length; j++)
				{
					JdbcConstraint c = table.constraints[j];
					GenClass refClass = getMappedClass(c.dest);
					if (refClass == null)
						continue;
					GenField field = new GenField(genClass, refClass.getName(), null);
					field.setAction(GenField.ACTION_REFERENCE);
					field.setGenType(refClass);
					linkfieldsCols(c.srcCols, refClass, field, null);
				}
			}
			for (int i = 0; i < nodes.size(); i++)
			{
				TreeLevel2 node = (TreeLevel2) nodes.get(i);
				if (node.getAction() == TreeLevel2.ACTION_CLASS)
					node.getGenClass().checkSharedCols();
			}
			treeLevel1.sortNodes();
		}

		/// <summary>
		/// The class of a table mapped as a class, else null.
		/// </summary>
		private GenClass getMappedClass(JdbcTable table)
		{
			GenClass genClass = table == null ? null : (GenClass) tableClass.get(table);
			if (genClass == null || genClass.getTreeLevel2() == null
				|| genClass.getTreeLevel2().getAction() != TreeLevel2.ACTION_CLASS)
				return null;
			return genClass;
		}

		/// <summary>
		/// A table with exactly two foreign keys, to other tables, that together hold all of its
		/// columns.
		/// </summary>
		private static bool isLinkTable(JdbcTable table)
		{
			if (table.constraints == null || table.constraints.Length != 2)
				return false;
			int fkCols = 0;
			for (int i = 0; i < 2; i++)
			{
				JdbcConstraint c = table.constraints[i];
				if (c.dest == null || c.dest == table)
					return false;
				fkCols += c.srcCols.Length;
			}
			return fkCols == table.cols.Length;
		}
	}
}
