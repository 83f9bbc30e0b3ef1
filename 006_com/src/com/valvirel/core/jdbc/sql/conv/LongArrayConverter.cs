using com.valvirel.core.jdbc.metadata;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores long arrays as bytes through the nested converter supplied by the base factory.
	/// </summary>
	public class LongArrayConverter : TypeAsBytesConverterBase
	{
		public LongArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(long[])));
		}

		public class Factory : TypeAsBytesConverterBase.Factory
		{
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				return new LongArrayConverter(nested);
			}
		}
	}
}
