/*
 * Links one generated field's mapper to a column of a table and shows that choice as an editable
 * value. The chosen column's short name is kept in a shared map under the mapper as key. getColumn
 * wraps it in an MdValue whose pick list is the table's column names. Setting it through setColumn
 * or the Column property writes the map, drops the cached column and calls genField.generate().
 * getMappedCol then finds the matching JdbcColumn again and caches it.
 */
using System;
using System.Collections;
using System.Drawing;
using com.valvirel.core.jdo.tools.workbench.model;
using com.valvirel.core.jdbc.metadata;
using Color = System.Drawing.Color;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{
	/// <summary>
	/// A relationship with another field already mapped into the database or a
	/// new field to be mapped.
	/// </summary>
	public class FieldColMapper
	{
		/// <summary>
		/// Column short names keyed by GenMapper; each instance reads and writes only the entry
		/// under its own mapper.
		/// </summary>
		private java.util.Map map;
		private GenMapper mapper;
		private JdbcTable table;
		/// <summary>
		/// Cache for getMappedCol; null means either not yet looked up, cleared by a column change,
		/// or no matching column was found.
		/// </summary>
		private JdbcColumn jdbcColumn;
		private GenField genField;

		public FieldColMapper(GenField genField, JdbcTable table, java.util.Map map, GenMapper mapper)
		{
			this.genField = genField;
			this.table = table;
			this.map = map;
			this.mapper = mapper;
		}

		/// <returns> </returns>
		public virtual JdbcTable getTable()
		{
			return table;
		}

		public virtual void setTable(JdbcTable table)
		{
			this.table = table;
		}

		class MdValueImp : MdValue
		{
			private FieldColMapper fldMapper;

			public MdValueImp(FieldColMapper fldMapper)
			{
				this.fldMapper = fldMapper;
			}
		
			public override java.util.List getPickList()
			{
				// With no table there is nothing to pick, so the shared empty list is returned.
				if (fldMapper.table == null)
				{
					return java.util.Collections.EMPTY_LIST;
				}
				java.util.ArrayList l = new java.util.ArrayList();
				// Short names in the table's column order, so the pick list matches the order of
				// table.cols.
				for (int i = 0; i < fldMapper.table.cols.Length; i++)
				{
					JdbcColumn col = fldMapper.table.cols[i];
					l.add(col.getShortName());
				}
				return l;
			}
		}
		public virtual MdValue getColumn()
		{
			MdValue mVal = new MdValueImp(this);
			mVal.setColor(java.awt.Color.black);
			System.String text = (System.String) (map.get(mapper));
			// When no column has been chosen the MdValue keeps whatever text it starts with.
			if(text != null)
				mVal.setText(text);
			return mVal;
		}

		public virtual void  setColumn(MdValue column)
		{
			map.put(this.mapper, column.getText());
			// Clearing the cache first makes the regenerated field resolve the new name rather
			// than the old column.
			jdbcColumn = null;
			genField.generate();
		}

		public virtual System.String getFieldName()
		{
			return mapper.getMappingDescr();
		}

		public virtual System.String Field
		{
			get
			{
				return getFieldName();
			}
		}

		public virtual System.String Column
		{
			get
			{
				System.String text = getColumn().getText();
				// Never null: an unchosen column reads as an empty string.
				return text != null?text:"";
			}

			set
			{
				map.put(this.mapper, value);
				jdbcColumn = null;
				genField.generate();
			}
		}

		public virtual System.String getShortName()
		{
			return mapper.getMappingShortDescr();
		}

		private JdbcColumn findMappedCol()
		{
			System.String c = (System.String) (map.get(mapper));
			// Null when there is no table or no chosen name; a name matching no column also ends
			// in null.
			if (table == null || c == null)
			{
				return null;
			}
			for (int i = 0; i < table.cols.Length; i++)
			{
				JdbcColumn col = table.cols[i];
				// Exact, case-sensitive match against each column's short name, first match wins.
				if (c.Equals(col.getShortName()))
				{
					return col;
				}
			}
			return null;
		}

		public virtual JdbcColumn getMappedCol()
		{
			// A lookup that found nothing leaves the cache null, so it is searched again on the
			// next call.
			if(jdbcColumn==null)
				jdbcColumn = findMappedCol();
			return jdbcColumn;
		}

		public virtual GenMapper getMapper()
		{
			return mapper;
		}
	}
}
