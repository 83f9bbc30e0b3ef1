/*
 * Maps int[] values through TypeAsBytesConverterBase. The class passes the nested converter to
 * that base and reports int[] as its value type.
 */
using com.ms.vjsharp.cor;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.conv;
using OpenAccess.Reflect;
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql.conv
{
	public class IntArrayConverter : TypeAsBytesConverterBase
	{
		public IntArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(int[])));
			return result;
		}

		[JavaFlags(41)]
		public class Factory : TypeAsBytesConverterBase.Factory
		{
			/// <summary>
			/// Makes a new converter on every call, each wrapping the nested converter it is given;
			/// nothing is cached.
			/// </summary>
			[JavaFlags(4)]
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				JdbcConverter result = new IntArrayConverter(nested);
				return result;
			}
		}
	}
}
