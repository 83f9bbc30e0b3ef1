/*
 * Enhances a .NET assembly in place, optionally inside a temporary AppDomain, and gathers every
 * message it produces into one list. A caller fills the shared fields through InitParams and then
 * calls DomainRun. DomainRun either runs CrossDomainRun inside a new domain or calls it directly.
 * CrossDomainRun creates the loader and error list, runs the subclass's _CrossDomainRun, turns any
 * exception into an error entry and prints the list. The error count and the list come back
 * through static fields, which are written in the caller's domain via HandBackResult when a child
 * domain was used. Helpers copy the input assembly and its pdb into a per-process temp folder,
 * check referenced files and compare the referenced runtime version.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using OpenAccess.SPI;
using System.Windows.Forms;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Serializable because DoCallBack must carry this instance into the child domain. Work done
	/// there changes a copy, so results have to be handed back explicitly.
	/// </summary>
	[Serializable]
	public abstract class Enhancer
	{
		/// <summary>
		/// Path of the temp copy that is actually loaded, while outAssemblyFileName is the user's
		/// file that gets overwritten with the enhanced output. The subclass sets it.
		/// </summary>
		protected string inAssemblyFileName;         
		protected string pdbFileName;  
		protected string pdbOutFileName;  
		protected string outAssemblyFileName;
		protected string schema;
		protected string database ;
		protected string configFile;

		protected bool dump ;
		private bool printErrors;
		/// <summary>
		/// File paths of referenced assemblies, or null. They are checked by
		/// CheckReferencedAssemblies and passed to AssemblyLoader.
		/// </summary>
		private  ArrayList referencedAssemblies;
		/// <summary>
		/// Non-null only when a child domain is used. The serialized copy still points at the
		/// caller's domain, so it can call back into it.
		/// </summary>
		private AppDomain parentDomain ;
		protected EnhancerErrorList instanceErrors ;
		/// <summary>
		/// Counts only entries with IsError, and only when printErrors is set.
		/// </summary>
		private int numErrors ;

		/// <summary>
		/// Statics are per AppDomain: enhancerResult and enhancerErrors are what callers read after
		/// a run.
		/// </summary>
		protected static bool debug = false ;
		protected static int enhancerResult ;
		protected static EnhancerErrorList enhancerErrors ;
		/// <summary>
		/// Messages whose level is above this value are dropped by PrintInfoMessage.
		/// </summary>
		protected int verboseMode = 1 ;


		public static void SetDebug(bool d)
		{
			debug = d ;		
		}

		/// <summary>
		/// Deletes the per-process temp folder recursively and returns true only if it is gone
		/// afterwards. Any exception yields false.
		/// </summary>
		public static bool RemoveTempFiles()
		{
			// GetTempPath creates the folder if it is missing, so the delete below normally finds
			// it.
			string path = GetTempPath();

			try
			{
				System.IO.Directory.Delete(path,true);
				return (!System.IO.Directory.Exists(path));
			}
			catch(Exception)
			{
				// IGNORE EVERY ERROR
				return false ;
			}
		}

		protected void InitParams(string assemblyFileName, string schema, string database, string configFile, int verboseMode, bool dump, bool printErrors, bool createDomain, ArrayList refAssemblies)
		{
			this.schema	= schema;
			this.database = database ;
			this.configFile	= configFile;
			this.verboseMode = verboseMode ;
			this.dump = dump ;
			this.printErrors = printErrors;
			// The given assembly path is both the source and the output. The original is preserved
			// by the temp copy made later.
			this.outAssemblyFileName = assemblyFileName ;
			referencedAssemblies = refAssemblies ;
			if(createDomain == true)
				parentDomain = AppDomain.CurrentDomain ;
			else
				parentDomain = null ;
		}

		protected void DomainRun(bool createDomain)
		{
			if (createDomain)
			{
				AppDomainSetup ads = new AppDomainSetup();
				ads.LoaderOptimization = LoaderOptimization.SingleDomain;
				// CodeBase is a file URL, so the directory name comes back with a "file:\" prefix
				// that the next steps strip.
				string mypath = Path.GetDirectoryName(this.GetType().Assembly.CodeBase); 
				// For example, "file:\C:\tools" loses its first six characters and becomes
				// "C:\tools".
				if(mypath.StartsWith("file:\\"))
				{
					mypath = mypath.Substring(6) ;

				}
				// Without a drive colon in the second position, the path is treated as a share and
				// prefixed, so "server\share\tools" becomes "\\server\share\tools".
				if(string.Compare(mypath.Substring(1,1),":") != 0)
				{
					mypath = @"\\" + mypath ;
				}
				// The lines above read a Windows file URL; elsewhere the folder is taken as it is.
				if(Path.DirectorySeparatorChar == '/') mypath = Path.GetDirectoryName(new Uri(this.GetType().Assembly.CodeBase).LocalPath);
				ads.ApplicationBase = mypath ;
				// The child domain reuses the caller's configuration file and a copy of its
				// evidence.
				ads.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			

				AppDomain myDomain = AppDomain.CreateDomain("ZenreTra.Sdk.Enhancer.Temporary", new System.Security.Policy.Evidence(AppDomain.CurrentDomain.Evidence), ads); 

				// Only for the duration of the callback, the current domain answers load requests
				// for this class's own assembly with the already loaded one.
				ResolveEventHandler eventHandler = new ResolveEventHandler(SDKResolveEventHandler);
				AppDomain.CurrentDomain.AssemblyResolve += eventHandler;
				try
				{
					// Serializes this instance into myDomain and runs CrossDomainRun on that copy.
					myDomain.DoCallBack(new CrossAppDomainDelegate (CrossDomainRun));
				}
				finally
				{
					AppDomain.CurrentDomain.AssemblyResolve -= eventHandler;
					// Unloading comes before removing temp files because the temp copy was loaded
					// in that domain. In the direct branch below, temp files are not removed here.
					AppDomain.Unload(myDomain);
					RemoveTempFiles();
				}
			}
			else
				CrossDomainRun();		
		}

		protected virtual void PrintEnhancerError(EnhancerError error)
		{
			Console.Error.WriteLine(error) ;
		}

		public void CrossDomainRun()
		{
			// A fresh loader and error list are made per run, and instanceErrors must exist before
			// _CrossDomainRun, since PrintInfoMessage adds to it.
			AssemblyLoader assemblyLoader = new AssemblyLoader(referencedAssemblies) ;
			instanceErrors = new EnhancerErrorList(assemblyLoader);
			// In debug mode an exception escapes, so PrintErrors and the hand-back below do not
			// run.
			if(debug)
			{
				// no try - catch operation here, so exception is never ignored
				this._CrossDomainRun(assemblyLoader) ;

				//  catched EnhancerErrors must be logged always to console
				this.PrintErrors();
			}
			else
			{
				// Both catch clauses record the exception the same way, so the run ends without
				// throwing.
				try
				{
					// we always try to enhance. if a error occurs, it is logged and the enhancment process is stopped
					// some additional copy tasks are done outside the try-catch-block
					this._CrossDomainRun(assemblyLoader) ;
				}
				catch (EnhancerException e)
				{
					this.ExceptionOccured(outAssemblyFileName,e);
				}				
				catch(Exception e)
				{
					this.ExceptionOccured(outAssemblyFileName,e);
				}
				finally
				{
					// numbers of errors am number of warning must be sent back merged to the outer domain
					this.PrintErrors();
				}
			}

			// With a parent domain, this copy (holding numErrors and instanceErrors) is passed
			// back so ProvideResult fills the parent's statics. Without one, only enhancerResult
			// is set.
			if(parentDomain != null)
			{
				parentDomain.DoCallBack(new CrossAppDomainDelegate(HandBackResult));
			}
			else enhancerResult = numErrors ;
		}

		/// <summary>
		/// Prints every entry, including infos and warnings, but counts only errors.
		/// </summary>
		private void PrintErrors()
		{
			if(printErrors)
			{
				ArrayList allErrors = instanceErrors.ErrorList ;	
				foreach(EnhancerError error in allErrors)
				{
					if(error.IsError)
						numErrors ++ ;
					PrintEnhancerError(error);
				}
				// Clearing the list here means a later hand-back passes a null list whenever
				// printErrors was set.
				instanceErrors = null ;
			}
		}
	
		/// <summary>
		/// Performs the actual enhancement using the fields set by InitParams. It may throw;
		/// CrossDomainRun records the exception.
		/// </summary>
		protected abstract void _CrossDomainRun(AssemblyLoader assemblyLoader) ;
	
		/// <summary>
		/// The builder shares instanceErrors, so its messages land in the same list.
		/// </summary>
		protected Assembly EnhanceAssembly (Assembly inAssembly, string assemblyFileName, AssemblyLoader assemblyLoader, int vbMode, string lic) 
		{
			EnhancedAssemblyBuilder asmBuilder = new EnhancedAssemblyBuilder(inAssembly, assemblyFileName, assemblyLoader, instanceErrors, vbMode);
			return asmBuilder.EnhanceAssembly(lic);
		}

		/// <summary>
		/// Static so that it writes the statics of whichever domain it runs in.
		/// </summary>
		private static void ProvideResult(int numErr, EnhancerErrorList l)
		{
			enhancerResult = numErr ;
			enhancerErrors = l ;
		}

		public void HandBackResult()
		{
			ProvideResult(numErrors,instanceErrors);
		}

		protected static void CheckRaldeVexVersion(System.Reflection.Assembly forAssembly) 
		{
			Version v = typeof(Enhancer).Assembly.GetName().Version;
			Version asmVersion = GetRaldeVexVersion(forAssembly);
			// A null result means no matching reference was found, and the assembly is accepted.
			if(asmVersion == null) return ; // must be null if assembly references enhancer dll and not runtime
			if (asmVersion.Major != v.Major ||
				asmVersion.Minor != v.Minor ||
				asmVersion.Build != v.Build ||
				asmVersion.Revision != v.Revision)
				throw new EnhancerException("Version mismatch: The assembly " + forAssembly.FullName + 
					" references the OpenAccess runtime " + asmVersion + 
					". The OpenAccess enhancer version is " + v +". Please rebuild the assembly or use the OpenAccess enhancer version " + asmVersion);
		}

		private static Version GetRaldeVexVersion(System.Reflection.Assembly forAssembly) 
		{
			/* Serach for Assembly... */
			System.Reflection.AssemblyName[] assemblyNames = forAssembly.GetReferencedAssemblies();  
			Version runtimeAssemblyVersion = null;
			foreach (System.Reflection.AssemblyName assemblyName in assemblyNames) 
			{
				// The simple name is the text before the first comma of the full name.
				string[] values = assemblyName.FullName.Split(','); 
				string name = values[0]; 
				if (name == "OpenAccess") 
				{
					runtimeAssemblyVersion= assemblyName.Version; 
					break;
				} 
			}
			return runtimeAssemblyVersion;
		}

		/// <summary>
		/// Reuses the error carried by an EnhancerException when present. Otherwise it builds one
		/// from the exception message.
		/// </summary>
		private void ExceptionOccured(string filename, Exception exc)
		{
			EnhancerError error = null;
			if(exc is EnhancerException)
				error = ((EnhancerException)exc).Error ;
			if(error == null)
			{
				error = new EnhancerError(filename,exc.Message);
				
				// A reader failure on a missing reference gets a hint instead of a stack trace.
				if(exc is Reflector.ModuleReaderException && exc.Message.StartsWith("Unable to find assembly reference"))
				{					
					error.ExceptionString = " Please make sure that all referenced assemblies are passed to the enhancer.";				
				}
				else if(!(exc is EnhancerException) && !(exc is FileNotFoundException))
				{
					// Other exceptions, apart from EnhancerException and FileNotFoundException,
					// get their full text attached.
					error.ExceptionString = exc.ToString();
				} 
			}
			instanceErrors.Add(error);	
		}

		/// <summary>
		/// inAssemblyFileName, pdbFileName and pdbOutFileName must be set before this is called.
		/// The pdb is copied only if it exists.
		/// </summary>
		protected void CopyFilesForEnhancment()
		{
		
			// source file
			CopyFileToTemp(outAssemblyFileName,inAssemblyFileName);
			if(System.IO.File.Exists(pdbOutFileName))
			{
				CopyFileToTemp(pdbOutFileName,pdbFileName);
			}
		}

		/// <summary>
		/// Throws on the first listed file that does not exist. A null list passes.
		/// </summary>
		protected void CheckReferencedAssemblies()
		{
			PrintInfoMessage("Checking referenced assemblies...",EnhanceVerboseLevels.VERBOSE_PROJECTHANDLING);
			if (referencedAssemblies != null)
			{
				foreach (string assemblyFileName in referencedAssemblies)
				{
                    PrintInfoMessage("Checking " + assemblyFileName, EnhanceVerboseLevels.VERBOSE_PROJECTHANDLING);
					if (!File.Exists(assemblyFileName))
					{
						throw new EnhancerException("The referenced assembly '" + assemblyFileName + "' could not be found");
					}
				}
			}
			PrintInfoMessage("Checking referenced assemblies...done." , EnhanceVerboseLevels.VERBOSE_PROJECTHANDLING);
		}
	
	
		private static string GetTempPath()
		{
			// System temp path plus a fixed marker plus the process id, so concurrent processes do
			// not share a folder.
			string path = System.IO.Path.GetTempPath() + "_ptil_";
			path = path + Process.GetCurrentProcess().Id;
			if(!System.IO.Directory.Exists(path))
				System.IO.Directory.CreateDirectory(path);
			
			return path ;
		}

		/// <summary>
		/// Only the file name part is kept, so two inputs with the same name in different folders
		/// map to the same temp file.
		/// </summary>
		protected static string MakeTempFilename(string fileName)
		{
			string path = GetTempPath() ;			
			return path + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(fileName) ;					
		}

		protected void PrintInfoMessage(string msg, EnhanceVerboseLevels level)
		{
			// Messages are stored as info entries with an empty file name and are printed later by
			// PrintErrors.
			if(verboseMode >= (int)level)
			{
				EnhancerError err = new EnhancerError("" , msg , EnhancerError.MSGTYPE.TYPE_INFO);
				instanceErrors.Add(err);
			}

		}

		/// <summary>
		/// The target folder must already exist. An existing target is deleted first, since
		/// File.Copy without overwrite fails on an existing file.
		/// </summary>
		private  void CopyFileToTemp(string fileName, string backupFileName)
		{
			string action = "";
			try
			{
				PrintInfoMessage("Copying file (Source=" + fileName + ", Target=" + backupFileName + "):" ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
                                                                                           
				if(!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(backupFileName)))
				{
					throw new FileNotFoundException("Could not find temporary directoy",System.IO.Path.GetDirectoryName(backupFileName));
				}

				// action records the current step so that the wrapped exception names it.
				action = "delete " + backupFileName;
				System.IO.File.Delete(backupFileName);
				PrintInfoMessage("  Deleting Target: " + backupFileName + "..." + ((!System.IO.File.Exists(backupFileName)) ? "deleted." : " not deleted.") ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);

				action = "copy " + fileName + " to " + backupFileName;
				System.IO.File.Copy(fileName,backupFileName);
				PrintInfoMessage("  Copying Source: " + fileName + "..." + ((System.IO.File.Exists(backupFileName)) ? "copied." : " not copied.") ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
			}
			catch(Exception e)
			{
				PrintInfoMessage("operation + "+e.Message,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				throw new EnhancerException(action + " " + e.Message);
			}
		}

		/// <summary>
		/// A missing file is only logged. Any failure is rethrown as EnhancerException.
		/// </summary>
		protected void DeleteFile(string fileName)
		{		
			try
			{
				PrintInfoMessage("Deleting file (" + fileName + "):",EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
               if(File.Exists(fileName))
				{
					File.Delete(fileName);
					PrintInfoMessage("  "+fileName+"..." + ((!System.IO.File.Exists(fileName)) ? "deleted." : "not deleted.") ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				}
				else
				{
					PrintInfoMessage("  File " + fileName + " does not exist." ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				}
			}
			catch(Exception e)
			{
				string action = "delete " + fileName + " " + e.Message ;
				PrintInfoMessage(action, EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				throw new EnhancerException(action);
			}
		}

		/// <summary>
		/// Deletes recursively, logging each step. Failures are rethrown as EnhancerException.
		/// </summary>
		private  void DeleteDirectory(string dirName)
		{		
			try
			{
				PrintInfoMessage("Deleting directory (" + dirName + "):",EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				if(System.IO.Directory.Exists(dirName))
				{
					System.IO.Directory.Delete(dirName,true);
					PrintInfoMessage("  "+dirName+"..." + ((!System.IO.File.Exists(dirName)) ? "deleted." : " not deleted.") ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				}
				else
				{
					PrintInfoMessage("  Directory " + dirName + " does not exist." ,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				}
			}
			catch(Exception e)
			{
				string action = "delete " + dirName + " " + e.Message ;
				PrintInfoMessage(action, EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING);
				throw new EnhancerException(action);
			}
		}
		public Assembly SDKResolveEventHandler(object sender, ResolveEventArgs args)
		{
			string name = args.Name ; 
			int index = name.IndexOf(',') ;
			if(index > 0)
				name = name.Substring(0,index) ;			
			Assembly me = this.GetType().Assembly ; 
			// Returning null for other names leaves them to other handlers or default probing.
			if(me.GetName().Name == name)
			{
				return me ;		
			}
			return null ;
		}

	}// class
}// namespace
