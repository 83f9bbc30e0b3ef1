/*
 * Opens a symbol reader for a module file. A metadata dispenser opens the module's metadata scope,
 * the returned import interface is wrapped as a managed object, and SymBinder builds an
 * ISymbolReader from its COM pointer and the module path. The three query methods pass straight
 * through to that reader, so they need a constructor that succeeded and throw
 * NullReferenceException after Dispose, which nulls the reader. Dispose also releases the
 * importer's runtime wrapper.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.SymbolStore;
/// <summary>    
///     This class holds symbol information for an assembly.
/// </summary>
namespace ZenreTra.Sdk.Enhancer {
	internal class SymbolInfo : IDisposable
	{
		internal SymbolInfo(string module)
		{
            IMetaDataDispenser disp = (IMetaDataDispenser)new MetaDataDispenserProxy();
            Guid id = new Guid(unchecked((int)0x7dac8207), unchecked((short)0xd3ae), (short)0x4c75, (byte)0x9b, (byte)0x67, (byte)0x92, (byte)0x80, (byte)0x1a, (byte)0x49, (byte)0x7d, (byte)0x44);
            IntPtr punk;
            disp.OpenScope(module, 0, ref id, out punk);
            importer = (IMetaDataImport)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(punk);
            // The wrapper now holds its own reference, so the raw IUnknown from OpenScope is
            // released here.
            System.Runtime.InteropServices.Marshal.Release(punk);
            punk = IntPtr.Zero;
            punk = System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(importer, typeof(IMetaDataImport));
            try
            {
                reader = binder.GetReader(punk, module, "");
            }
            catch (Exception e)
            {
                this.Dispose();
                throw e;
            }
            finally
            {
                // Runs whether or not GetReader succeeded, releasing the pointer from
                // GetComInterfaceForObject and the dispenser.
                Marshal.Release(punk);
                Marshal.ReleaseComObject(disp);
            }
		}


        internal byte[] GetSymAttribute(SymbolToken parent, string name)
        {
            return reader.GetSymAttribute(parent, name);
        }

        internal ISymbolMethod GetSymbolsForMethod(SymbolToken token)
        {
            return reader.GetMethod(token);
        }

        internal ISymbolDocument[] GetDocuments()
        {
            return reader.GetDocuments();
        }

		// object is dispose when not needed
		public void Dispose()
		{
            if (importer != null)
            {
                Marshal.ReleaseComObject(importer);
            }
            importer = null;
            reader = null;
            binder = null;
            
		}

        private ISymbolReader reader;
        private IMetaDataImport importer;
        private ISymbolBinder1 binder = new SymBinder(); 
	}
}
