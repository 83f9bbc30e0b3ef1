using System;
using System.IO;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// The COFF file header of a PE file (20 bytes after the PE signature), as AssemblyReader reads it:
	/// machine, section count, time stamp and symbol table come before the optional header's size.
	/// </summary>
	internal class CoffHeader
	{
		public readonly ushort SizeOfOptionalHeader;

		public CoffHeader(BinaryReader reader)
		{
			reader.ReadBytes(16);
			SizeOfOptionalHeader = reader.ReadUInt16();
			reader.ReadUInt16();	// characteristics
		}
	}

	/// <summary>
	/// The optional header of a PE file, read up to its Subsystem field (at offset 68 in the PE32 and
	/// the PE32+ form alike).
	/// </summary>
	internal class OptionalHeader
	{
		public readonly ushort Subsystem;

		public OptionalHeader(BinaryReader reader)
		{
			reader.ReadBytes(68);
			Subsystem = reader.ReadUInt16();
		}
	}
}
