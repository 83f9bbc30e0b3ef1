using System;
using com.valvirel.core.common;
using com.valvirel.core.metadata;
using java.util;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// A map stored in a link table: each entry is a row holding the owner's primary key, the
	/// key (keyColumns) and the value (valueColumns). Keys and values are OIDs for persistent
	/// classes, else simple values. The state holds the entries as MapEntries.
	/// </summary>
	public class JdbcMapField : JdbcLinkCollectionField
	{
		public JdbcColumn[] keyColumns;

		public JdbcMapField()
		{
		}

		public override JdbcColumn[] getValueColumns()
		{
			JdbcColumn[] a = new JdbcColumn[keyColumns.Length + valueColumns.Length];
			Array.Copy(keyColumns, 0, a, 0, keyColumns.Length);
			Array.Copy(valueColumns, 0, a, keyColumns.Length, valueColumns.Length);
			return a;
		}

		/// <summary>Reads a row as an Object[] { key, value }.</summary>
		public override Object readValue(OpenAccess.RT.sql.ResultSet rs, int firstCol)
		{
			ClassMetaData kc = fmd.keyTypeMetaData;
			Object key = kc != null ? readOID(kc, rs, firstCol) : keyColumns[0].get(rs, firstCol);
			int vc = firstCol + keyColumns.Length;
			ClassMetaData ec = fmd.elementTypeMetaData;
			Object value = ec != null ? readOID(ec, rs, vc) : valueColumns[0].get(rs, vc);
			return new Object[] { key, value };
		}

		public override void fillStateWithEmpty(com.valvirel.core.common.State state)
		{
			state.setInternalObjectField(fmd.stateFieldNo, new MapEntries(EMPTY, EMPTY));
		}

		public override void setStateValues(com.valvirel.core.common.State state, ArrayList values)
		{
			int n = values.size();
			Object[] keys = new Object[n];
			Object[] vals = new Object[n];
			for (int i = 0; i < n; i++)
			{
				Object[] e = (Object[])values.get(i);
				keys[i] = e[0];
				vals[i] = e[1];
			}
			state.setInternalObjectField(fmd.stateFieldNo, new MapEntries(keys, vals));
		}
	}
}
