/*
 * Opens the symbol store of a module file and answers queries against it. The constructor opens a
 * metadata import scope on the file through a dispenser and passes that importer's interface
 * pointer and the module path to a symbol binder to obtain a reader. The other methods forward to
 * that reader for methods, documents and custom symbol attributes. Dispose releases the reader,
 * binder and importer. If obtaining the reader throws, the constructor disposes the object before
 * rethrowing.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Reflection.Emit;
using System.Diagnostics.SymbolStore;

using System.Security.Permissions;



namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Provides information about specified or classes
	/// from a set of existing symbol store files.  
	/// Typical symbol store files include *.pdb and associated
	/// source (*.cs) files.
	/// </summary>
	internal class SymbolInfo:IDisposable
	{
		ISymbolReader reader = null;
		IMetaDataImport importer = null;
		ISymbolBinder binder = new SymBinder();
		internal SymbolInfo(string module)
		{	
			IMetaDataDispenser mid = (IMetaDataDispenser) new MetaDataDispenserProxy();
			IntPtr ptr;

			Guid mdii = new Guid ((uint)0x7DAC8207, (ushort)0xD3AE, (ushort)0x4c75, (byte)0x9B, (byte)0x67, (byte)0x92, (byte)0x80, (byte)0x1A, (byte)0x49, (byte)0x7D, (byte)0x44);

			mid.OpenScope(module, 0, ref mdii, out ptr);

			importer = (IMetaDataImport)Marshal.GetObjectForIUnknown(ptr);
			// The importer object now holds its own reference, so the raw pointer from OpenScope
			// is released at once.
			Marshal.Release(ptr);

			ptr = IntPtr.Zero;
			ptr = Marshal.GetComInterfaceForObject(importer, typeof(IMetaDataImport));
			try 
			{
				#pragma warning disable 618
				reader = binder.GetReader(
					ptr.ToInt32(),
					module,
					""
					);
				#pragma warning restore

			} 
			catch(Exception e) 
			{
				Dispose();
				throw e;
			}
			finally 
			{
				// Runs whether or not the reader was obtained, releasing the pointer made for the
				// binder and the dispenser.
				Marshal.Release(ptr);
				Marshal.ReleaseComObject(mid);
			}
	
		}


		internal byte[] GetSymAttribute(SymbolToken parent, string name)
		{	
			return reader.GetSymAttribute(parent, name); 
		}

		internal ISymbolMethod GetSymbolsForMethod(SymbolToken token)
		{ 
			return( reader.GetMethod(token) ); 
		}

		internal ISymbolDocument[] GetDocuments() 
		{
			return(reader.GetDocuments()); 
		}


		public void Dispose()
		{
			if (reader != null ) 
			{
				((IDisposable) reader).Dispose();
			}

			if (binder != null ) 
			{
				((IDisposable) binder).Dispose();
			}

			if (importer != null)
			{
				Marshal.ReleaseComObject(importer);
			}

			importer = null;
			reader = null;
			binder = null;
		}
	}
}
