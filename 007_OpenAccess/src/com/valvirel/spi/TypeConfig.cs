namespace com.valvirel.spi
{
	using System;
	using com.ms.vjsharp.cor;

	/// <summary>
	/// The type of a field while a class's metadata is built; handed out by the config builder
	/// and given back to it.
	/// </summary>
	[JavaInterface]    [CLSCompliant(false)]
	public interface TypeConfig
	{
	}
}
