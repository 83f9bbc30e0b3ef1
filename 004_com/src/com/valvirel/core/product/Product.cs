namespace com.valvirel.core.product
{
	using System;

	/// <summary>
	/// The product the tools belong to, as named in the files they write.
	/// </summary>
	public class Product
	{
		private static readonly Product instance = new Product();

		private Product()
		{
		}

		public static Product get()
		{
			return instance;
		}

		public virtual String getName()
		{
			return "OpenAccess .NET";
		}
	}
}
