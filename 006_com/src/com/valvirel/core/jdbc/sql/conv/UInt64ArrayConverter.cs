using com.valvirel.core.jdbc.metadata;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores ulong arrays as bytes through the nested converter supplied by the base factory.
	/// </summary>
	public class UInt64ArrayConverter : TypeAsBytesConverterBase
	{
		public UInt64ArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(ulong[])));
		}

		public class Factory : TypeAsBytesConverterBase.Factory
		{
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				return new UInt64ArrayConverter(nested);
			}
		}
	}
}
