using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Base for converters that store a value as bytes. The bytes are read and written by the
	/// nested converter of the column's JDBC type (e.g. a BLOB converter); this class only turns
	/// values into bytes and back. The default conversion handles arrays of primitives, laying out
	/// the elements as they are in memory.
	/// </summary>
	public abstract class TypeAsBytesConverterBase : JdbcConverterBase
	{
		/// <summary>
		/// Factory that creates the nested converter for the column's JDBC type from the registry
		/// and hands it to createConverter.
		/// </summary>
		public abstract class Factory : NoArgJdbcConverterFactory
		{
			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				JdbcConverterFactory f = jdbcTypeRegistry.getJdbcConverterFactory(col.jdbcType);
				return createConverter(f.createJdbcConverter(col, args, jdbcTypeRegistry));
			}

			public abstract JdbcConverter createConverter(JdbcConverter nested);
		}

		protected JdbcConverter nested;

		public TypeAsBytesConverterBase(JdbcConverter nested)
		{
			this.nested = nested;
		}

		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			sbyte[] buf = (sbyte[])nested.get(rs, index, col);
			if (buf == null)
			{
				return null;
			}
			return fromByteArray(buf);
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			nested.set(ps, index, col, value == null ? null : toByteArray(value));
		}

		/// <summary>
		/// Rebuild a value of getValueType() from buf. The element type of the value type gives
		/// the element size, so buf must be a whole number of elements.
		/// </summary>
		public virtual Object fromByteArray(sbyte[] buf)
		{
			Type et = getValueType().ToType().GetElementType();
			if (et == typeof(sbyte))
			{
				return buf;
			}
			int size = et == typeof(bool) ? 1 : System.Runtime.InteropServices.Marshal.SizeOf(et);
			System.Array a = System.Array.CreateInstance(et, buf.Length / size);
			Buffer.BlockCopy(buf, 0, a, 0, a.Length * size);
			return a;
		}

		/// <summary>
		/// The bytes of an array of primitives, element after element.
		/// </summary>
		public virtual sbyte[] toByteArray(Object value)
		{
			if (value is sbyte[])
			{
				return (sbyte[])value;
			}
			System.Array a = (System.Array)value;
			sbyte[] buf = new sbyte[Buffer.ByteLength(a)];
			Buffer.BlockCopy(a, 0, buf, 0, buf.Length);
			return buf;
		}
	}
}
