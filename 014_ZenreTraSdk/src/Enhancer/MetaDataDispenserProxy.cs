using System;
using System.Runtime.InteropServices;

namespace ZenreTra.Sdk.Enhancer {
	/// <summary>
	/// The runtime's metadata dispenser (COM class CorMetaDataDispenser), opened through
	/// IMetaDataDispenser to hand a module's metadata to the symbol binder. Where the runtime
	/// offers no COM, creating it throws and the module is read without debug symbols.
	/// </summary>
	[ComImport]
	[Guid("E5CB7A31-7512-11D2-89CE-0080C792E5D8")]
	internal class MetaDataDispenserProxy {
	}

	/// <summary>
	/// The metadata import interface requested from OpenScope; it is only passed on to the
	/// symbol binder, so no member is called through it.
	/// </summary>
	[ComImport]
	[Guid("7DAC8207-D3AE-4C75-9B67-92801A497D44")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMetaDataImport {
	}
}
