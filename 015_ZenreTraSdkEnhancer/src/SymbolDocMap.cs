/*
 * Caches one ISymbolDocumentWriter per document URL for a ModuleBuilder, so each source document
 * is defined on the module once however often it is asked for. GetWriter checks the most recent
 * URL first, then the hashtable, and only then calls DefineDocument and stores the result. Clear
 * empties the cache, and Dispose clears it and drops every reference.
 */
using System;
using System.Diagnostics.SymbolStore;
using System.Collections;
using System.Reflection.Emit;
/// <summary>    
///     This class is used to cache document writers for a module.
/// </summary>

namespace ZenreTra.Sdk.Enhancer {

    internal sealed class SymbolDocMap : IDisposable {
 
		internal SymbolDocMap (ModuleBuilder b, bool emitSyms) {
			modBuilder = b;
			this.emitSymbolInformation = emitSyms;
		}
		
		internal ISymbolDocumentWriter GetWriter (ISymbolDocument sd) {
			String url = sd.URL;
			if (lastURL.Equals(url))
				return lastWriter;

			lastURL = url;
			
			lastWriter = (ISymbolDocumentWriter) map [url];
			// Hashtable returns null for a missing key, so null here means this URL has no writer
			// yet.
			if (lastWriter == null) {
				lastWriter = modBuilder.DefineDocument (url, sd.DocumentType, sd.Language,	sd.LanguageVendor);
				map[url] = lastWriter;
			}
			return lastWriter;
		}

		public void Dispose () {
			Clear ();
			map = null;
			modBuilder = null;
			lastWriter = null;
			lastURL = null;
		}
		internal bool EmitSymbolInformation {
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Do not want to change public API") ]
			get {
				return emitSymbolInformation;
			}
		}

		internal void Clear () {
			lastURL = "";
			map.Clear ();
		}

        private ModuleBuilder modBuilder;
		private Hashtable map = new Hashtable (100);
		private ISymbolDocumentWriter lastWriter;
		private string lastURL = "";
		private bool emitSymbolInformation;
	}
}
