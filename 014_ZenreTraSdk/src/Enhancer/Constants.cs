/*
 * Holds named numeric values for the enhancer: single-bit access flags that are combined with OR
 * and tested with a mask, verbosity levels for its output, and codes for image-file
 * characteristics and machine types.
 */
namespace ZenreTra.Sdk.Enhancer {
	internal struct Constants {
		// Access flags
		public const int ACC_PUBLIC = 0x0001;
		public const int ACC_PRIVATE = 0x0002;
		public const int ACC_PROTECTED = 0x0004;
		public const int ACC_STATIC = 0x0008;
		public const int ACC_FINAL = 0x0010;
		public const int ACC_SYNCHRONIZED = 0x0020;
		public const int ACC_VOLATILE = 0x0040;
		public const int ACC_TRANSIENT = 0x0080;
		public const int ACC_NATIVE = 0x0100;
		public const int ACC_INTERFACE = 0x0200;
		public const int ACC_ABSTRACT = 0x0400;
		public const int ACC_HIDEBYSIG = 0x0800;
		public const int ACC_VIRTUAL = 0x1000;

	}


	public enum EnhanceVerboseLevels {
		VERBOSE_MINIMALOUTPUT = 0,
		VERBOSE_DEFAULTOUTPUT = 1,
		VERBOSE_ENHANCERHANDLING = 2,
		VERBOSE_PROJECTHANDLING = 3,
		VERBOSE_TEMPFILEHANDLING = 4,
		/// <summary>
		/// Shares the value 1 with VERBOSE_DEFAULTOUTPUT, so the two names compare equal and cannot
		/// be told apart at run time.
		/// </summary>
		VERBOSE_ENHANCERSTEPS = 1,
	}


	internal enum ImageFileCharateristics : int {
		RelocsStripped = 0x0001,
	}

	internal enum ImageFileMachine : int {
		Unknown = 0x0000,
		I386 = 0x014c,
	}


}
