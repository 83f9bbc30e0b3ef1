using com.valvirel.core.jdbc.metadata;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores bool arrays, one byte per element as bytes through the nested converter supplied by the base factory.
	/// </summary>
	public class BooleanArrayConverter : TypeAsBytesConverterBase
	{
		public BooleanArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(bool[])));
		}

		public class Factory : TypeAsBytesConverterBase.Factory
		{
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				return new BooleanArrayConverter(nested);
			}
		}
	}
}
