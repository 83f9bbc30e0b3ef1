/*
 * Maps a java.io.File to text, like FileConverter, but builds on TypeAsTrimStringConverterBase.
 * fromString wraps the given string in a new File, and getValueType reports File.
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
	public class FileConverterTrim : TypeAsTrimStringConverterBase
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
			/// Created lazily on the first createJdbcConverter call and then reused. The arguments
			/// are ignored, so every column gets the same converter.
			/// </summary>
			private new FileConverterTrim converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new FileConverterTrim();
				}
				JdbcConverter result = (JdbcConverter)converter;
				return result;
			}
		}
	}
}
