using System;
using System.Reflection;

namespace ZenreTra.Sdk.Reflector
{
	/// <summary>
	/// One custom attribute as stored in the module: its constructor and the encoded argument
	/// blob, so that it can be written again unchanged with SetCustomAttribute(ctor, blob).
	/// </summary>
	public sealed class CustomAttributeInfo
	{
		private ConstructorInfo constructorInfo;
		private byte[] values;

		internal CustomAttributeInfo(ConstructorInfo constructorInfo, byte[] values)
		{
			this.constructorInfo = constructorInfo;
			this.values = values;
		}

		public ConstructorInfo ConstructorInfo
		{
			get
			{
				return constructorInfo;
			}
		}

		public byte[] Values
		{
			get
			{
				return values;
			}
		}
	}
}
