using System;
using System.Text;

namespace com.valvirel.core.jdbc.logging
{
	public partial class JdbcStatementParamsEvent
	{
		public partial class Row
		{
			/// <summary>
			/// The values as text, e.g. [12, 'Smith', null]. Strings are quoted; only the first
			/// size values are shown.
			/// </summary>
			public virtual String getStringValue()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('[');
				for (int i = 0; i < size; i++)
				{
					if (i > 0) sb.Append(", ");
					Object v = values[i];
					if (v == null) sb.Append("null");
					else if (v is String) sb.Append('\'').Append((String)v).Append('\'');
					else sb.Append(v.ToString());
				}
				sb.Append(']');
				return sb.ToString();
			}
		}
	}
}
