using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores a URL as its text.
	/// </summary>
	public class URLConverter : TypeAsStringConverterBase
	{
		public override Object fromString(String s)
		{
			// Split into the URL parts the way URL(String) would; the text is what ToString wrote.
			Uri u = new Uri(s);
			return new java.net.URL(u.Scheme, u.Host, u.IsDefaultPort ? -1 : u.Port, u.PathAndQuery + u.Fragment);
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.net.URL)));
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private URLConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new URLConverter();
				}
				return converter;
			}
		}
	}
}
