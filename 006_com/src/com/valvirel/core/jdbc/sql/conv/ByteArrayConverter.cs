using com.valvirel.core.jdbc.metadata;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores sbyte arrays as bytes through the nested converter supplied by the base factory.
	/// </summary>
	public class ByteArrayConverter : TypeAsBytesConverterBase
	{
		public ByteArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(sbyte[])));
		}

		public class Factory : TypeAsBytesConverterBase.Factory
		{
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				return new ByteArrayConverter(nested);
			}
		}
	}
}
