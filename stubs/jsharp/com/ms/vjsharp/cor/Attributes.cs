// Stand-in for the J# runtime's com.ms.vjsharp.cor attributes (vjslib), which no registry serves.
// They only carry the Java flags, thrown exceptions and interfaces the J# compiler recorded.
namespace com.ms.vjsharp.cor
{
	using System;

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class JavaFlagsAttribute : Attribute
	{
		public JavaFlagsAttribute(int flags) { Flags = flags; }
		public int Flags { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class JavaThrownExceptionsAttribute : Attribute
	{
		public JavaThrownExceptionsAttribute(string exceptions) { Exceptions = exceptions; }
		public string Exceptions { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class JavaInterfacesAttribute : Attribute
	{
		public JavaInterfacesAttribute(string interfaces) { Interfaces = interfaces; }
		public string Interfaces { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class JavaInterfaceAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class InnerAttribute : Attribute
	{
	}
}
