/*
 * Reads a binary column into a byte array and writes byte arrays back as a binary stream. get
 * returns null when getBinaryStream returns null, and otherwise returns what StreamUtils.readAll
 * reads from the stream. An IOException while reading becomes a fatal datastore exception whose
 * message names the column and the exception class. set binds null with the column's own type and
 * size settings, or wraps the sbyte[] in a ByteArrayInputStream with its full length. The Factory
 * shares one instance among all columns.
 */
using com.ms.vjsharp;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.util.classhelper;
using com.valvirel.core.jdbc.sql.conv;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
using System;
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql.conv
{
	public class InputStreamConverter : JdbcConverterBase
	{
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			try
			{
				java.io.InputStream stream;
				stream = rs.getBinaryStream(index);
				// A null stream means a NULL column, so null is returned without reading.
				if ((Object)stream == null)
				{
					return null;
				}
				Object result = com.valvirel.core.common.StreamUtils.readAll(stream);
				return result;
			}
			catch (java.io.IOException e)
			{
				// The message has the form "Error reading " + column + ": " + exception class name
				// + ": " + exception message, and the IOException is kept as the cause.
				String message = new java.lang.StringBuffer("Error reading ").append((Object)col).append(": ").append(com.ms.vjsharp.lang.ObjectImpl.getClass((Object)e).getName()).append(": ").append(((java.lang.Throwable)e).getMessage()).ToString();
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore(message, (java.lang.Throwable)e);
			}
		}

		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				sbyte[] bytes;
				// A value that is not an sbyte[] fails the cast. The whole array length is passed,
				// so an empty array binds a zero-length stream.
				bytes = (sbyte[])value;
				ps.setBinaryStream(index, new java.io.ByteArrayInputStream(bytes), bytes.Length);
			}
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(sbyte[])));
			return result;
		}

		[JavaFlags(41)]
		public class Factory : NoArgJdbcConverterFactory
		{
			/// <summary>
			/// Created on the first createJdbcConverter call and returned for every column
			/// afterwards.
			/// </summary>
			private new InputStreamConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new InputStreamConverter();
				}
				JdbcConverter result = (JdbcConverter)converter;
				return result;
			}
		}
	}
}
