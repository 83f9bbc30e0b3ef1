/*
 * Concrete enhancer whose static entry points create an instance and run it through Start,
 * InitParams and DomainRun. _CrossDomainRun first reads a license from the local machine registry
 * and stops with an error entry if it is missing, invalid or expired. It then copies the assembly
 * to the temp folder, loads that copy and checks its runtime version. Unless the assembly is
 * already enhanced, it writes the enhanced output over the original path. When enhancement does
 * not complete, it copies the saved original back.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;
using OpenAccess.SPI;
using ZenreTra.Sdk.Enhancer;
using ZenreTra.Sdk.Reflector;
using Microsoft.Win32;
using System.Windows.Forms;


namespace OpenAccess.Sdk.Enhancer
{

	/// <summary>
	/// SerializableAttribute is not inherited, so it must be repeated for this class to cross
	/// domains.
	/// </summary>
	[Serializable]
	public class Enhancer: ZenreTra.Sdk.Enhancer.Enhancer
	{
		public static Enhancer GetInstance()
		{
			return new Enhancer();
		}

		/// <summary>
		/// Prints errors and returns the error count from the static result.
		/// </summary>
		public static int ConsoleRun(string assemblyFileName, string configFile,
			int verboseMode,bool dump,bool createDomain,
			ArrayList referencedAssemblies)
		{
			Enhancer myEnhancer = GetInstance();						
			myEnhancer.Start(assemblyFileName,configFile,verboseMode,dump,createDomain,true,referencedAssemblies);
			return  Enhancer.enhancerResult ;
		}
		public static ArrayList Run(string assemblyFileName, string configFile,
			int verboseMode,bool dump,bool createDomain,bool printErrors,
			ArrayList referencedAssemblies)
		{
			Enhancer myEnhancer = GetInstance();			
			myEnhancer.Start(assemblyFileName,configFile,verboseMode,dump,createDomain,printErrors,referencedAssemblies);
			// have to handle two cases when getting the return value:
			// 1. the normal event handling mechanism can be used (enhancer started inside a domain
			// or started inside the _main domain
			// 2. if the enhancer was started outside any domain (like by tempdefine)
			// no event has been fired and the result must be read from the enhancers _main variables
			if(myEnhancer.instanceErrors != null)
				return myEnhancer.instanceErrors.ErrorList ;
			// Falls back to the list handed back into this domain's statics.
			if(Enhancer.enhancerErrors != null)
				return Enhancer.enhancerErrors.ErrorList ;
			return null ;
		}

		internal void  Start(string assemblyFileName, string configFile,
			int verboseMode,bool dump,bool createDomain,bool printErrors,
			ArrayList referencedAssemblies)
		{
			// Schema and database are passed as null.
			this.InitParams(assemblyFileName,null,null,configFile,verboseMode,dump,printErrors,createDomain,referencedAssemblies);
			this.DomainRun(createDomain);		
		}

		protected override void _CrossDomainRun(AssemblyLoader assemblyLoader)
		{

			// Breaks into the debugger only when debug is set and verbosity exceeds 10.
			if(debug && verboseMode > 10)
			{
				System.Diagnostics.Debugger.Break();
			}
			
			//  Check for valid license
			License license = LicenseCheck();
			// A missing or invalid license adds an error and returns without throwing, so
			// CrossDomainRun still prints it.
			if(license == null || !license.Valid)
			{	
				EnhancerError error 
					= new EnhancerError("License",
					"No valid license for OpenAccess found.\nPlease go to http://www.renvizo.example to obtain a valid license.",
					EnhancerError.MSGTYPE.TYPE_ERROR);
				instanceErrors.Add(error);
				return ; // do not continue enhancing
			}
			else
			{
				// Expiry is ignored when the license has the SDK flag.
				if(license.Terminates < System.DateTime.Now && !license.SDK)
				{
					EnhancerError error 
						= new EnhancerError("License",
						"Your license for OpenAccess has expired.\nPlease go to http://www.renvizo.example to obtain a valid license.",
						EnhancerError.MSGTYPE.TYPE_ERROR);
					instanceErrors.Add(error);

					return ; // do not continue enhancing
				}
				else
				{
					if(license.Temp)
					{
						EnhancerError error 
							= new EnhancerError("License",
							"Temporary license found.\nPlease obtain a license from http://www.renvizo.example .",
							EnhancerError.MSGTYPE.TYPE_WARNING);
						instanceErrors.Add(error);
						// A modal box blocks until dismissed, after the warning has been added.
						MessageBox.Show("Temporary license found.\nPlease obtain an evaluation license from http://www.renvizo.example .","Renvizo OpenAccess Temporary License");
					}
					// continue with enhancing
				}
			}


			/* -----------------------
			 * do the enhancing stuff 
			 * ----------------------*/

			PrintInfoMessage("Enhancing " + outAssemblyFileName + "...", EnhanceVerboseLevels.VERBOSE_DEFAULTOUTPUT);	
			// Fails before anything is copied or deleted.
			if(!System.IO.File.Exists(outAssemblyFileName))
			{
				throw new EnhancerException("The specified assembly " + outAssemblyFileName + " could not be found");
			}
			inAssemblyFileName = Enhancer.MakeTempFilename(outAssemblyFileName) ;

			// copying pdb files must not depend on *.dll extensions
			pdbOutFileName = Path.ChangeExtension(outAssemblyFileName,"pdb");
			pdbFileName = Enhancer.MakeTempFilename(pdbOutFileName);
			// Referenced files are checked before the copy, so a missing one leaves the original
			// untouched.
			CheckReferencedAssemblies();
			CopyFilesForEnhancment();			
			Assembly inAssembly ;

			try 
			{
				// Loading the temp copy leaves the original path free to be deleted and rewritten.
				inAssembly = Assembly.LoadFrom(inAssemblyFileName);
			}
			catch (BadImageFormatException e) 
			{
				throw new EnhancerException("The specified assembly " + inAssemblyFileName + " can not be loaded. The problem might be that the platform target is set to x64 or itanium. Only x86 is supported now.",e);
			}
			CheckRaldeVexVersion(inAssembly);

			// An already enhanced assembly is left as it is and counted as success.
			bool alreadyEnhanced = ConfigCollector.IsEnhanced(inAssembly,false); 
			   
			instanceErrors.InputAssembly = inAssembly ;
			instanceErrors.LoadDebugSymbols(inAssemblyFileName);
			bool enhanceSuccessfull = false ;
			// The resolve handler is active only during enhancement and is stopped in the finally
			// block.
			assemblyLoader.StartResolveHandler();
			try 
			{
				if (!alreadyEnhanced)
				{
					// The original files are removed so the enhanced output can be written at the
					// same paths.
					DeleteFile(outAssemblyFileName);
					DeleteFile(pdbOutFileName);
					EnhanceAssembly(inAssembly, outAssemblyFileName, assemblyLoader, verboseMode, license.EnhancedLicense());
					enhanceSuccessfull = true ;
					PrintInfoMessage("Enhancing of " + outAssemblyFileName + " complete.",EnhanceVerboseLevels.VERBOSE_DEFAULTOUTPUT) ;
				} 
				else 
				{
					enhanceSuccessfull = true ;					
					PrintInfoMessage("Enhancing of " + outAssemblyFileName + " complete. Was already enhanced." ,EnhanceVerboseLevels.VERBOSE_MINIMALOUTPUT) ;	
				}        
			}
			finally
			{
				assemblyLoader.StopResolveHandler();
				inAssembly = null;           
				instanceErrors.InputAssembly = null ;
				instanceErrors.UnloadDebugSymbols();
				// Reached when enhancement threw. The exception continues to CrossDomainRun after
				// this restore.
				if(!enhanceSuccessfull)
				{
					try
					{
						PrintInfoMessage("Enhancement was not successfull.",EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING) ;
						// clean up tempFile
						PrintInfoMessage("Copy File: " + inAssemblyFileName + " back to : " + outAssemblyFileName,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING) ;
						// File.Copy without overwrite fails if the output already exists, and that
						// failure becomes a warning.
						File.Copy(inAssemblyFileName,outAssemblyFileName);
						if (File.Exists(pdbFileName)) 
						{											
							File.Copy(pdbFileName,pdbOutFileName);
							PrintInfoMessage("Copy File: " + pdbFileName + " back to : " + pdbOutFileName,EnhanceVerboseLevels.VERBOSE_TEMPFILEHANDLING) ;
						}
					}
					catch(Exception e)
					{
						// IGNORE ERROR
						EnhancerError error 
							= new EnhancerError("",
							"Could not copy back original file. " + e.Message,
							EnhancerError.MSGTYPE.TYPE_WARNING);
						instanceErrors.Add(error);
					}


				}

			}	
			
		}

		// a files without a valid license can not be enhanced
		private License LicenseCheck()
		{
			// Opens the key writable and creates it when absent, because a value may be written
			// below.
			RegistryKey hk = Registry.LocalMachine.OpenSubKey ( @"Software\Renvizo\OpenAccess", true);
			if (hk == null) 
			{
				hk = Registry.LocalMachine.CreateSubKey(@"Software\Renvizo\OpenAccess");
			}
			using(hk)
			{
				string licString = (string) hk.GetValue("License", "");

				// new GUID license are 96 bytes long
				if(licString.Length == 96) 
				{
					return License.From(licString);
				}
				// An empty value yields a temporary license, which is stored so later runs read it
				// back.
				if(licString.Length == 0) 
				{
					License l = License.Temporary();
					licString = l.ToString();
					hk.SetValue("License",licString);
					return l;
				}
			}
			// A value of any other length yields null, which is reported as no valid license.
			return null ;
			
		}

		/// <summary>
		/// Only forwards to the base output on standard error.
		/// </summary>
		protected override void PrintEnhancerError(EnhancerError error)
		{
			base.PrintEnhancerError(error);
		}

	}// class
}// namespace
