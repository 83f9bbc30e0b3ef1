using System.ComponentModel;

namespace OpenAccess.SPI
{
	/// <summary>
	/// Shared name constants for the runtime and its driver assemblies. Hidden from editor
	/// completion, so application code is not meant to use them.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ProductConstants
	{
		//  - Core OA .NET runtime and API assembly. It is required in every persistence enabled application.
		public const string RuntimeAssemblyName = "OpenAccess.Runtime";
		
		//  - Oracle7 driver assembly/assemblies
		public const string PKToken = "7ce17eeaf1d59342";
		public const string OracleAssemblyName = "OpenAccess.Oracle";

		public const string Adonet2GenericAssemblyName = "OpenAccess.Adonet";
		
		//  - Native MS SQL server assembly.
		public const string NTDSAssemblyName = "OpenAccess.MSSQLServer";
	
		//  - SPI: SharedWEB and SSDK related assemblies
		public const string SDKAssemblyName="OpenAccess.SDK";

		//	OA Public API assembly
		public const string APIAssemblyName="OpenAccess";

		//	Used for the OAConfiguration assembly
		public const string ConfigAssemblyName="OpenAccess.Config";

		/// <summary>
		/// Product name and the assembly version string, kept here so every assembly reports the
		/// same values.
		/// </summary>
		public const string ProductName="OpenAccess .NET";
		public const string CopyrightMessage="Copyright (C) 1996-2006 Renvizo";
		public const string AssemblyVersion="4.2.0.287";
	}
}
