/*
 * Parses the start of a PE file. It reads the 128-byte MS-DOS stub, takes the header offset stored
 * at 0x3C and skips forward to it, then requires the "PE\0\0" signature. After that it reads the
 * COFF header and, when that header reports one, the optional header. Everything after is left
 * unread, and the stream is closed.
 */
using System;
using System.IO;

namespace ZenreTra.Sdk.Enhancer
{
	internal class AssemblyReader
	{
		private byte[] MSDosStub;
		private byte[] PESig;
		private CoffHeader coffHeader;
		private OptionalHeader optHeader;

		public OptionalHeader PEOptionalHeader
		{
			get
			{
				return optHeader;
			}
		}

		public AssemblyReader(string filename) : this(filename, false)
		{}

		public AssemblyReader(string filename, bool debug) : this(new FileStream(filename, FileMode.Open, FileAccess.Read) , debug)
		{}   

		bool debug = false;
		public AssemblyReader(Stream input, bool debug)
		{
			this.debug = debug;
			BinaryReader reader = new BinaryReader(input);
			if (debug)
			{
				Console.WriteLine("Reading MS-Dos Stub");
			}
			MSDosStub = reader.ReadBytes(128);
			// Joins bytes 0x3C to 0x3F as a little-endian value; for example, bytes 80 00 00 00
			// give 128, which is exactly the stub length, so nothing is skipped.
			uint extensionOffset = ((uint)MSDosStub[0x3F] << 24) | ((uint)MSDosStub[0x3E] << 16) | ((uint)MSDosStub[0x3D] << 8) | (MSDosStub[0x3C]);
			if (extensionOffset > 128)
			{
				reader.ReadBytes((int)extensionOffset - 128);
			} 
			if (debug)
			{
				Console.Write("Reading PE signature ");
			}
			PESig = reader.ReadBytes(4);
			if ((PESig[0] == 0x50) &&
				(PESig[1] == 0x45) &&
				(PESig[2] == 0x00) &&
				(PESig[3] == 0x00))
			{
				if (debug)
				{
					Console.WriteLine(" ... verified.");
				}
			} 
			else 
			{
				throw new Exception("Incorrect PE signature found!");
			}

			if (debug)
			{
				Console.WriteLine("Reading COFF header");
			}
			coffHeader = new CoffHeader(reader);

			// With a zero size, optHeader stays null, and PEOptionalHeader returns null.
			if (coffHeader.SizeOfOptionalHeader > 0)
			{
				optHeader = new OptionalHeader(reader);
			}
			if (optHeader != null)
			{
				Console.WriteLine((int)optHeader.Subsystem);
			}
			if (debug)
			{
				Console.WriteLine("Skipping rest.");
			}

			reader.Close();
		} 

		public override string ToString()
		{
			return "ToDo";
		}
	}

	internal class DataDirectory
	{
	}
}
