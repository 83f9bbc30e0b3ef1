using com.valvirel.core.jdbc.metadata;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores unsigned byte arrays as bytes through the nested converter supplied by the base factory.
	/// </summary>
	public class UByteArrayConverter : TypeAsBytesConverterBase
	{
		public UByteArrayConverter(JdbcConverter nested) : base(nested)
		{
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(byte[])));
		}

		public class Factory : TypeAsBytesConverterBase.Factory
		{
			public override JdbcConverter createConverter(JdbcConverter nested)
			{
				return new UByteArrayConverter(nested);
			}
		}
	}
}
