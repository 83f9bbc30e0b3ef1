/*
 * Decodes the 16-bit flag word of a platform-invoke method into interop settings and exposes them,
 * with the library and entry names, through read-only properties. All decoding happens once in the
 * constructor, so each instance is fixed after it is created.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenreTra.Sdk.Reflector {
	public class PInvokeMethodInfo {
		private string dllName;
		private string entryPoint;
		private CallingConvention nativeCallingConvention;
		private CharSet nativeCharSet = CharSet.None;
		private bool exactSpelling;
		private bool setLastErr;
		private bool throwOnUnmappableChar;
		private bool throwOnUnmappableCharSpecified;
		private bool bestFitMapping;
		private bool bestFitMappingSpecified;

		#region Internal PInvokeMethodInfo Implementation

		internal PInvokeMethodInfo(string dllName, string entryName, UInt16 flags) {
			this.dllName = dllName;
			this.entryPoint = entryName;

			// Bits 1 and 2 pick the character set, and all four masked values are handled, so the
			// default branch is never reached; for example, flags 0x0104 masked with 0x6 give 0x4,
			// which is Unicode.
			switch (flags & 0x6)
			{
				case 0x0:
					nativeCharSet = CharSet.None;
					break;
				case 0x2:
					nativeCharSet = CharSet.Ansi;
					break;
				case 0x4:
					nativeCharSet = CharSet.Unicode;
					break;
				case 0x6:
					nativeCharSet = CharSet.Auto;
					break;
				default:
					break;
			}

			// Bits 8 to 10 pick the calling convention, and the values 0x0, 0x600 and 0x700 throw
			// ModuleReaderException; for example, 0x0104 masked with 0x700 gives 0x100, which is
			// Winapi.
			switch (flags & 0x700)
			{

				case 0x0100:
					nativeCallingConvention = CallingConvention.Winapi;
					break;
				case 0x0200:
					nativeCallingConvention = CallingConvention.Cdecl;
					break;
				case 0x0300:
					nativeCallingConvention = CallingConvention.StdCall;
					break;
				case 0x0400:
					nativeCallingConvention = CallingConvention.ThisCall;
					break;
				case 0x0500:
					nativeCallingConvention = CallingConvention.FastCall;
					break;
				default:
					throw new ModuleReaderException("Invalid native calling convention for pinvoke method found!");
			}

			exactSpelling = !((flags & 0x0001) == 0);
			setLastErr = !((flags & 0x0040) == 0);
			// The Specified flag is true when either bit of 0x3000 is set, but the value itself
			// reads only bit 0x1000, so 0x2000 alone means specified and false.
			throwOnUnmappableCharSpecified = !((flags & 0x3000) == 0);
			throwOnUnmappableChar = !((flags & 0x1000) == 0);
			// Same pattern: 0x0020 alone gives specified but false, while 0x0010 gives specified
			// and true.
			bestFitMappingSpecified = !((flags & 0x0030) == 0);
			bestFitMapping = !((flags & 0x0010) == 0);

		}

		#endregion


		#region Properties

		public string DllName
		{
			get { return dllName;}
		}

		public string EntryPoint
		{
			get { return entryPoint;}
		}

		public CallingConvention CallingConvention
		{
			get { return nativeCallingConvention;}
		}

		public CharSet CharSet
		{
			get { return nativeCharSet;}
		}

		public bool SetLastError
		{
			get { return setLastErr;}
		}

		public bool ExactSpelling
		{
			get { return exactSpelling;}
		}

		public bool ThrowOnUnmappableChar
		{
			get {  return throwOnUnmappableChar;}
		}

		public bool ThrowOnUnmappableCharSpecified
		{
			get { return throwOnUnmappableCharSpecified;}
		}

		public bool BestFitMapping
		{
			get { return bestFitMapping;}
		}

		public bool BestFitMappingSpecified
		{
			get { return bestFitMappingSpecified;}
		}

		#endregion
	}
}
