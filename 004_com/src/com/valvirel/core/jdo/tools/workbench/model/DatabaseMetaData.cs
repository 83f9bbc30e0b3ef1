/*
 * Builds display entries from a map of JdbcTable values: one FieldDisplay per table and one per
 * column, both kept under the table's lowercased name. It returns them as sorted, padded text
 * lists for a workbench view. remap and unmap set or clear the mapping text shown beside each
 * entry, using another list of tables. Each list method first resets the static
 * FieldDisplay.BIGGEST_LENGHT, widens it over the entries it will show, and only then renders
 * them, so the padding lines up within that one list. Rendering entries without this pass uses
 * whatever width the previous list left.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	
	using JdbcColumn = com.valvirel.core.jdbc.metadata.JdbcColumn;
	using JdbcTable = com.valvirel.core.jdbc.metadata.JdbcTable;
	using CharBuf = com.valvirel.core.util.CharBuf;
	
	public class DatabaseMetaData
	{
		
		/// <summary>
		/// Lowercased table name to an ArrayList of FieldDisplay entries for that table's columns,
		/// in the table's column order.
		/// </summary>
		private java.util.HashMap classToColumns;
		/// <summary>
		/// Lowercased table name to that table's FieldDisplay; it has the same keys as
		/// classToColumns.
		/// </summary>
		private java.util.HashMap classToTable;
		
		public DatabaseMetaData(java.util.HashMap classes, bool toLowerCase)
		{
			classToColumns = new java.util.HashMap();
			classToTable = new java.util.HashMap();
			java.util.Collection tableCollection = classes.values();
			java.util.Iterator iter = tableCollection.iterator();
			while (iter.hasNext())
			{
				JdbcTable table = (JdbcTable) iter.next();
				// Keys are always lowercased, whatever toLowerCase says, so every lookup below
				// lowercases its argument too. A later table whose lowercased name repeats an
				// earlier one replaces it in both maps.
				System.String tableName = table.name.ToLower();
				classToTable.put(tableName, new FieldDisplay(table, toLowerCase));
				java.util.ArrayList columnList = new java.util.ArrayList();
				for (int i = 0; i < table.cols.Length; i++)
				{
					JdbcColumn col = table.cols[i];
					columnList.add(new FieldDisplay(col, toLowerCase));
				}
				classToColumns.put(tableName, columnList);
			}
		}		
		
		/// <summary>
		/// Clears the mapping of every table entry and every column entry. remap calls this first,
		/// so entries absent from the new mapping end up with none.
		/// </summary>
		public virtual void  unmap()
		{
			java.util.Set keySetClasses = classToTable.keySet();
            DatabaseMetaData.FieldDisplay fd = null;
            java.util.ArrayList list = null;
            for (java.util.Iterator it = keySetClasses.iterator(); it.hasNext(); )
            {
                System.String s = (System.String)it.next();
                fd = (FieldDisplay)classToTable.get(s);
                fd.setMapping(null);

                list = (java.util.ArrayList)classToColumns.get(s);

                for (java.util.Iterator it2 = list.iterator(); it2.hasNext(); )
                {
                    fd = (FieldDisplay)it2.next();
                    fd.setMapping(null);
                }
            }
		}
		
		
		public virtual void  remap(java.util.ArrayList newMapping)
		{
			unmap();
			DatabaseMetaData.FieldDisplay fd = null;
			java.util.ArrayList list = null;
			int size = newMapping.size();
			for (int i = 0; i < size; i++)
			{
				JdbcTable db = (JdbcTable) newMapping.get(i);
				System.String className = db.name.ToLower();
				fd = (FieldDisplay) classToTable.get(className);
				if (fd != null)
				{
					// Tables get the shortened form from getMapping, while the columns below keep
					// the raw column comment.
					fd.setMapping(getMapping(db.comment));
					
					list = (java.util.ArrayList) classToColumns.get(className);
					if (list != null)
					{
						JdbcColumn[] cols = db.cols;
						for (java.util.Iterator it = list.iterator(); it.hasNext(); )
						{
							fd = (FieldDisplay)it.next();
							if (fd != null)
							{
								for (int j = 0; j < cols.Length; j++)
								{
									JdbcColumn c = cols[j];
									// Columns match by name ignoring case; if several columns in
									// db share a name, the last one's comment wins.
									if (System.String.Equals(c.name, fd.getName(), System.StringComparison.OrdinalIgnoreCase))
									{
										fd.setMapping(c.comment);
									}
								}
							}
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Returns each table's rendered text, sorted ordinally. The width reset and the setLenght
		/// pass must come before ToString, because pad reads BIGGEST_LENGHT.
		/// </summary>
		public virtual java.util.List getAllTableNames()
		{
			java.util.Collection tableCollection = classToTable.values();
			FieldDisplay.BIGGEST_LENGHT = 0;
			java.util.Iterator iter = tableCollection.iterator();
			while (iter.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) iter.next();
				fd.setLenght();
			}
			java.util.ArrayList tableList = new java.util.ArrayList();
			java.util.Iterator it = tableCollection.iterator();
			while (it.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) it.next();
				tableList.add(fd.ToString());
			}
			java.util.Collections.sort(tableList);
			return tableList;
		}
		
		
		/// <summary>
		/// Like getAllTableNames, but returns the FieldDisplay objects themselves in a new list,
		/// sorted by compareTo, which compares their padded text.
		/// </summary>
		public virtual java.util.List getAllTableNamesForDisplay()
		{
			java.util.Collection tableCollection = classToTable.values();
			FieldDisplay.BIGGEST_LENGHT = 0;
			java.util.Iterator iter = tableCollection.iterator();
			while (iter.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) iter.next();
				fd.setLenght();
			}
			java.util.ArrayList listTablesForDisplay = new java.util.ArrayList(tableCollection);
			java.util.Collections.sort(listTablesForDisplay);
			return listTablesForDisplay;
		}
		
		
		/// <summary>
		/// Lists only tables with no mapping, plus the one whose display name equals tableName
		/// ignoring case. The width is taken over just those tables, so their padding lines up.
		/// </summary>
		public virtual java.util.List getTableNames(System.String tableName)
		{
			java.util.Collection tableCollection = classToTable.values();
			FieldDisplay.BIGGEST_LENGHT = 0;
			java.util.Iterator iter = tableCollection.iterator();
			while (iter.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) iter.next();
				if (fd.getMapping() == null || System.String.Equals(fd.getName(), tableName, System.StringComparison.OrdinalIgnoreCase))
				{
					fd.setLenght();
				}
			}
			java.util.ArrayList tableList = new java.util.ArrayList();
			java.util.Iterator it = tableCollection.iterator();
			while (it.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) it.next();
				if (fd.getMapping() == null || System.String.Equals(fd.getName(), tableName, System.StringComparison.OrdinalIgnoreCase))
				{
					tableList.add(fd.ToString());
				}
			}
			java.util.Collections.sort(tableList);
			return tableList;
		}
		
		
		/// <summary>
		/// A null or unknown table gives an empty list.
		/// </summary>
		public virtual java.util.List getAllColumnNames(System.String tableName)
		{
			if (tableName == null)
			{
				return new java.util.ArrayList();
			}
			tableName = tableName.ToLower();
			if (classToColumns.get(tableName) == null)
			{
				return new java.util.ArrayList();
			}
			java.util.ArrayList columnCollection = (java.util.ArrayList) classToColumns.get(tableName);
			FieldDisplay.BIGGEST_LENGHT = 0;
			java.util.Iterator iter = columnCollection.iterator();
			while (iter.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) iter.next();
				fd.setLenght();
			}
			java.util.ArrayList columnList = new java.util.ArrayList();
			java.util.Iterator it = columnCollection.iterator();
			while (it.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) it.next();
				columnList.add(fd.ToString());
			}
			java.util.Collections.sort(columnList);
			return columnList;
		}
		
		
		/// <summary>
		/// Unlike getAllColumnNames, a null or unknown table gives null. The stored column list
		/// itself is sorted and returned, so the order kept in classToColumns changes and callers
		/// share that list.
		/// </summary>
		public virtual java.util.List getAllColumnNamesForDisplay(System.String tableName)
		{
			if (tableName == null)
			{
				return null;
			}
			tableName = tableName.ToLower();
			if (classToColumns.get(tableName) == null)
			{
				return null;
			}
			java.util.ArrayList columnCollection = (java.util.ArrayList) classToColumns.get(tableName);
			FieldDisplay.BIGGEST_LENGHT = 0;
			java.util.Iterator iter = columnCollection.iterator();
			while (iter.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) iter.next();
				fd.setLenght();
			}
			java.util.Collections.sort(columnCollection);
			return columnCollection;
		}
		
		
		/// <summary>
		/// Lookup ignores case because keys are lowercased; null gives false.
		/// </summary>
		public virtual bool containsTable(System.String tableName)
		{
			if (tableName == null)
			{
				return false;
			}
			tableName = tableName.ToLower();
			System.Object entry = classToTable.get(tableName);
			if (entry == null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		
		
		/// <summary>
		/// Column counterpart of getTableNames: columns with no mapping, plus the one named
		/// columnName ignoring case.
		/// </summary>
		public virtual java.util.List getColumnNames(System.String tableName, System.String columnName)
		{
			if (tableName != null) tableName = tableName.ToLower();
			if (classToColumns.get(tableName) == null)
			{
				return new java.util.ArrayList();
			}
			java.util.ArrayList columnCollection = (java.util.ArrayList) classToColumns.get(tableName);
			FieldDisplay.BIGGEST_LENGHT = 0;
			java.util.Iterator iter = columnCollection.iterator();
			while (iter.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) iter.next();
				if (fd.getMapping() == null || System.String.Equals(fd.getName(), columnName, System.StringComparison.OrdinalIgnoreCase))
				{
					fd.setLenght();
				}
			}
			java.util.ArrayList columnList = new java.util.ArrayList();
			java.util.Iterator it = columnCollection.iterator();
			while (it.hasNext())
			{
				FieldDisplay fd = (FieldDisplay) it.next();
				if (fd.getMapping() == null || System.String.Equals(fd.getName(), columnName, System.StringComparison.OrdinalIgnoreCase))
				{
					columnList.add(fd.ToString());
				}
			}
			java.util.Collections.sort(columnList);
			return columnList;
		}
		
		
		/// <summary>
		/// Shortens a class name to its last segment, or to its last two for names starting with
		/// java.util. For example, "java.util.List" gives temp "java.util" and pos2 4, so the
		/// result is "util.List"; "a.b.Customer" gives "Customer". A name without a dot comes back
		/// unchanged, and null gives null.
		/// </summary>
		public static System.String getMapping(System.String comment)
		{
			if (comment != null)
			{
				if (comment.StartsWith("java.util.", System.StringComparison.Ordinal))
				{
					System.String temp = comment.Substring(0, comment.LastIndexOf('.'));
					int pos2 = temp.LastIndexOf('.');
					return comment.Substring(pos2 + 1);
				}
				else if (comment.LastIndexOf('.') != - 1)
				{
					return comment.Substring(comment.LastIndexOf('.') + 1);
				}
				else
				{
					return comment;
				}
			}
			return null;
		}
	
		/// <summary>
		/// One row of a list: a name, optional mapping text and, for columns, an SQL type, rendered
		/// with padding after the name. Equality and hash use only name.
		/// </summary>
		public class FieldDisplay : java.lang.Comparable
		{
			
			/// <summary>
			/// Widest unpadded row seen since the last reset. It is static, so all instances and
			/// every list built share it.
			/// </summary>
			public static System.Int32 BIGGEST_LENGHT;
			public const System.Int32 SPACE_LENGHT = 4;
			public System.String name;
			public System.String mapping;
			public System.String type;
			
			public FieldDisplay(JdbcTable table, bool toLowerCase)
			{
				if (toLowerCase)
				{
					name = table.name.ToLower();
				}
				else
				{
					name = table.name;
				}
				// Table entries leave type null, so they render as a name alone or as a name with
				// a bracketed mapping.
				mapping = DatabaseMetaData.getMapping(table.comment);
				setLenght();
			}

            public FieldDisplay(JdbcColumn c, bool toLowerCase)
			{
				if (toLowerCase)
				{
					name = c.name.ToLower();
				}
				else
				{
					name = c.name;
				}
				mapping = c.comment;
				// Type is sqlType plus "(length)" or "(length,scale)" when either value is
				// nonzero. A sqlType of "DECIMAL" with length 10 and scale 2 gives
				// "DECIMAL(10,2)"; length 0 with scale 2 gives "(0,2)" after the type.
				CharBuf buf = new CharBuf();
				buf.append(c.sqlType);
				if (c.length != 0 || c.scale != 0)
				{
					buf.append('(');
					buf.append(c.length);
					if (c.scale != 0)
					{
						buf.append(',');
						buf.append(c.scale);
					}
					buf.append(')');
				}
				type = buf.ToString();
				setLenght();
			}
			
			public virtual System.String getName()
			{
				return name;
			}
			
			public virtual FieldDisplay getDisplay()
			{
				return this;
			}
			
			public virtual System.String getDisplayName()
			{
				return name + pad() + this.mapping;
			}
			
			private int getNameLenght()
			{
				return name.Length;
			}
			
			public virtual void  setName(System.String name)
			{
				this.name = name;
			}
			
			
			/// <summary>
			/// The 3 covers the brackets and space that ToString puts around the mapping: " (" and
			/// ")", or "(" and ") ".
			/// </summary>
			private int getMappingLenght()
			{
				return mapping.Length + 3;
			}
			
			
			private int getTypeLenght()
			{
				return type.Length;
			}
			
			
			public virtual System.String getMapping()
			{
				return mapping;
			}
			
			public virtual void  setMapping(System.String mapping)
			{
				this.mapping = mapping;
			}
			
			/// <summary>
			/// Four forms, depending on which of mapping and type are set. pad() goes between the
			/// name and the rest, except when both are null.
			/// </summary>
			public override System.String ToString()
			{
				if (mapping == null && type == null)
				{
					return name;
				}
				else if (mapping != null && type == null)
				{
					return name + pad() + " (" + mapping + ")";
				}
				else if (mapping == null && type != null)
				{
					return name + pad() + type;
				}
				else
				{
					return name + pad() + "(" + mapping + ") " + type;
				}
			}
			
			/// <summary>
			/// Compares rendered text, padding included, so the order depends on the current
			/// BIGGEST_LENGHT.
			/// </summary>
			public virtual int compareTo(System.Object a)
			{
				return System.String.CompareOrdinal(this.ToString(), a.ToString());
			}

			/// <summary>
			/// Row width without padding, counting the same characters ToString adds besides pad().
			/// </summary>
			private int getLenght()
			{
				if (mapping == null && type == null)
				{
					return getNameLenght();
				}
				else if (mapping == null && type != null)
				{
					return getNameLenght() + getTypeLenght();
				}
				else if (mapping != null && type == null)
				{
					return getNameLenght() + getMappingLenght();
				}
				else if (mapping != null && type != null)
				{
					return getNameLenght() + getMappingLenght() + getTypeLenght();
				}
				else
				{
					return getNameLenght();
				}
			}
			
			public virtual void  setLenght()
			{
				if (BIGGEST_LENGHT < getLenght())
				{
					BIGGEST_LENGHT = getLenght();
				}
			}
			
			/// <summary>
			/// The pad is BIGGEST_LENGHT minus this row's width, plus SPACE_LENGHT, so every padded
			/// row of a list has the same total length. Take "a" with type "INT" (width 4) and
			/// "abcde" with type "CHAR" (width 9), so the biggest is 9. "a" gets 9 spaces, "abcde"
			/// gets 4, and both rows come to 13 characters.
			/// </summary>
			private System.String pad()
			{
				System.Int32 diference = BIGGEST_LENGHT - getLenght();
				diference = diference + SPACE_LENGHT;
				char[] padd = new char[diference];
				for (int i = 0; i < padd.Length; i++)
				{
					padd[i] = ' ';
				}
				return new System.String(padd);
			}
			
			public override int GetHashCode()
			{
				return name.GetHashCode();
			}

            public override bool Equals(object o)
            {
                return name.Equals(((FieldDisplay)o).name);
            }
		}
	}
	
	
	
}
