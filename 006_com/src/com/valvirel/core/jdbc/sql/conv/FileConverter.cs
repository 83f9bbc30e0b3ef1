/*
 * Maps a java.io.File to text. fromString wraps the stored string in a new File, and getValueType
 * reports File as the Java type; the column reading and writing come from
 * TypeAsStringConverterBase.
 */
using com.ms.vjsharp.cor;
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
	public class FileConverter : TypeAsStringConverterBase
	{
		[JavaFlags(4)]
		public override Object fromString(String s)
		{
			Object result = new java.io.File(s);
			return result;
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.io.File)));
			return result;
		}

		[JavaFlags(41)]
		public class Factory : NoArgJdbcConverterFactory
		{
			/// <summary>
			/// Created on the first createJdbcConverter call and returned on every later one. col,
			/// args and the registry are ignored, so all columns share this one converter.
			/// </summary>
			private new FileConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new FileConverter();
				}
				JdbcConverter result = (JdbcConverter)converter;
				return result;
			}
		}
	}
}
