/*
 * Maps float[] values through TypeAsBytesConverterBase. The class passes the nested converter to
 * that base and reports float[] as its value type.
 */
using com.ms.vjsharp.cor;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.conv;
using OpenAccess.Reflect;
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql.conv
{
	public class FloatArrayConverter : TypeAsBytesConverterBase
	{
		public FloatArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(float[])));
			return result;
		}

		[JavaFlags(41)]
		public class Factory : TypeAsBytesConverterBase.Factory
		{
			/// <summary>
			/// Unlike the cached no-argument factories, this makes a new converter on every call,
			/// each wrapping the nested converter it is given.
			/// </summary>
			[JavaFlags(4)]
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				JdbcConverter result = new FloatArrayConverter(nested);
				return result;
			}
		}
	}
}
