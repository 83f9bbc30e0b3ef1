/*
 * Caches one symbol document writer per source URL for a ModuleBuilder, so each document is
 * defined in the module only once; a one-entry cache of the last URL skips the table lookup when
 * consecutive calls name the same document.
 */
using System;
using System.Collections;
using System.Diagnostics.SymbolStore;
using System.Reflection.Emit;


namespace ZenreTra.Sdk.Enhancer
{
	internal sealed class SymbolDocMap : IDisposable
	{
		private ModuleBuilder modBuilder;
		string lastURL = "";
		ISymbolDocumentWriter lastWriter = null;
		Hashtable map = new Hashtable(100);
	
		bool emitSymbolInformation;

		internal SymbolDocMap(ModuleBuilder b, bool emitSyms)
		{
			modBuilder = b;
			emitSymbolInformation = emitSyms;
		}

		internal ISymbolDocumentWriter GetWriter(ISymbolDocument sd)
		{
			string s = sd.URL;
			if (lastURL.Equals(s))
				return lastWriter;
			lastURL = s;
			lastWriter = (ISymbolDocumentWriter)map[s];
			if (lastWriter == null)
			{
				lastWriter = modBuilder.DefineDocument(s, sd.DocumentType, sd.Language, sd.LanguageVendor);
				map[s] = lastWriter;
			}
			return lastWriter;
		}


		public void Dispose()
		{
			Clear();
			map			= null;
			modBuilder	= null;
			lastWriter	= null;
			lastURL		= null;
		}

		internal bool EmitSymbolInformation
		{
			get { return emitSymbolInformation; }
		}

		internal void Clear() 
		{
			// Resetting lastURL keeps GetWriter from returning the cached lastWriter for a URL
			// that is no longer in the table.
			lastURL = "";
			map.Clear();
		}
	}
}
