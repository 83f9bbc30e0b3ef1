using System;
using System.Diagnostics.SymbolStore;
using System.Reflection;
using ZenreTra.Sdk.Reflector;
using MethodBody = ZenreTra.Sdk.Reflector.MethodBody;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// This class collects EnhancerError objects.
	/// This object is serializable in order to allow the transfer of this list,
	/// e.g. to present the errors to the user.
	/// </summary>
	[Serializable]
	public class EnhancerErrorList
	{
		/// <summary>
		/// Holds info entries as well as errors, so its Count can exceed NumberOfErrors.
		/// </summary>
		private System.Collections.ArrayList errors = new System.Collections.ArrayList();
		/// <summary>
		/// Counts only entries whose IsError is true; entries added through AddCompilationInfo are
		/// never counted.
		/// </summary>
		private int numErrors = 0;
		private SymbolInfo dbgInfos;
		private System.Reflection.Assembly inAssembly;
		private AssemblyLoader assemblyLoader;

		/// <summary>
		/// Constructor
		/// </summary>
		public EnhancerErrorList(AssemblyLoader assLoader)
		{
	
			assemblyLoader = assLoader;
		}

		/// <summary>
		/// load the debug symbols for the given module
		/// </summary>
		/// <param name="moduleFileName"></param>
		public void LoadDebugSymbols(string moduleFileName)
		{
			// Any failure while reading symbols leaves dbgInfos null, which makes every later
			// AddLocation call return without changing the error.
			try
			{
				dbgInfos = new SymbolInfo(moduleFileName);
			}
			catch (Exception)
			{
				dbgInfos = null;
			}
		}

		/// <summary>
		/// unload the debug symbols
		/// </summary>
		public void UnloadDebugSymbols()
		{

			// Clearing the loader here also disables AddLocation until a new list is built, even
			// if symbols are loaded again.
			assemblyLoader = null;
			if (dbgInfos != null)
			{
				dbgInfos.Dispose();
				dbgInfos = null;
			}
		}
		
		/// <summary>
		/// This property can be used to set the input assembly
		/// </summary>
		public Assembly InputAssembly
		{
			set
			{
				inAssembly = value;
			}
		}

		/// <summary>
		/// This property returns the error list
		/// </summary>
		public System.Collections.ArrayList ErrorList
		{
			get
			{
				return errors;
			}
		}

		/// <summary>
		/// This method returns the amount of errors
		/// </summary>
		public int NumberOfErrors
		{
			get
			{
				return numErrors;
			}
		}

		/// <summary>
		/// This method adds a compilation info
		/// </summary>
		public void AddCompilationInfo(string fileName, string msg)
		{
			// An info entry is stored directly and not counted, so it never raises NumberOfErrors.
			EnhancerError e = new EnhancerError(fileName, msg, EnhancerError.MSGTYPE.TYPE_INFO);
			AddLocation(e);
			errors.Add(e);
		}

		/// <summary>
		/// This method adds a new EnhancerError to the list
		/// </summary>
		public void Add(EnhancerError newErr)
		{
			errors.Add(newErr);
			if (newErr.IsError) numErrors++;
		}


		/// <summary>
		/// This method tries to insert location information into the Enhancererror objcet
		/// </summary>
		/// <param name="err"></param>
		public void AddLocation(EnhancerError err)
		{
			AddLocation(err, -1);
		}

		/// <summary>
		/// This method tries to insert location information into the Enhancererror objcet
		/// </summary>
		/// <param name="err"></param>
		/// <param name="offset"></param>
		internal void AddLocation(EnhancerError err, int offset)
		{

			// Missing symbols, class name or input assembly leave the error without location
			// rather than failing.
			if (err.ClassName == null || dbgInfos == null || inAssembly == null) 
			{
				return;
			}
			
			System.Type t = inAssembly.GetType(err.ClassName);
			if (t == null) 
			{
				return;
			}
			if(assemblyLoader == null) 
			{
				return;
			}
			ModuleReader module = assemblyLoader.GetModuleReader(t.Module);
			if (module == null) 
			{
				return;
			}
			ConstructorInfo[] ctors;
			// A null method name matches every constructor and every declared method, so the
			// location ends up taken from whichever body is processed last.
			if (err.MethodName == null ||
					err.MethodName.Equals(".ctor") ||
					err.MethodName.Equals(".cctor"))
			{
				ctors = t.GetConstructors();
				foreach (ConstructorInfo ci in ctors) 
				{
					try 
					{
						MethodBody mb = module.GetMethodBody(ci);
						// A failure reading one body is swallowed so the remaining methods can
						// still supply a location.
						AddLocationForMethodBody(mb, err, offset);
					} 
					catch (Exception) 
					{
					} 
				} 
			}

			MethodInfo[] methods = t.GetMethods(BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static|BindingFlags.DeclaredOnly);
			foreach (MethodInfo mi in methods) 
			{
				// DeclaredOnly already excludes inherited methods; this check repeats that rule
				// for the loop.
				if (mi.DeclaringType != t) continue;
				if (err.MethodName != null && !err.MethodName.Equals(mi.Name)) continue;
				try 
				{
					MethodBody mb = module.GetMethodBody(mi);
					AddLocationForMethodBody(mb, err, offset);
				} 
				catch (Exception) 
				{
				} 
			}
		}

		void AddLocationForMethodBody(MethodBody methodBody, EnhancerError err, int offset) 
		{
			if (methodBody == null || dbgInfos == null) return;
			ISymbolMethod method = dbgInfos.GetSymbolsForMethod(methodBody.MethodDefToken);
			// If the method has no sequence points, the arrays are empty and the location is left
			// unchanged.
			int count = method.SequencePointCount;
			int[] offsets = new int[count];
			ISymbolDocument[] docs = new ISymbolDocument[count];
			int[] lines = new int[count];
			int[] columns = new int[count];
			int[] endLines = new int[count];
			int[] endColumns = new int[count];
			method.GetSequencePoints(offsets, docs, lines, columns, endLines, endColumns);
			if (docs.Length > 0) 
			{
				int lineNumber = 0;
				if (offset >= 0) 
				{
					// Picks the last sequence point at or before the offset;
					// offsets 0,10,20 with offset 15 give index 1. If every point lies past the offset,
					// index 0 is used.
					for (int i = 0; i < count; i++) 
					{
						if (offsets[i] > offset) 
						{
							break;
						}
						lineNumber = i;
					}
				}
				else if (err.Line != -1)
				{
					// A known line at or before the method's first line means this body does not
					// own that line, so it is skipped.
					if (lines[0] >= err.Line) 
					{
						lineNumber = -1;
					}
				}
				if (lineNumber != -1) 
				{
					err.FileName = docs[lineNumber].URL;
					err.Line = lines[lineNumber];
					err.Column = columns[lineNumber];
				}
			}
		}

	} //EnhancerErrorList
}
