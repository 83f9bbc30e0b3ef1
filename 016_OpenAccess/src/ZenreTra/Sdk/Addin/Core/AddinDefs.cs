using System;

using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// The add-in's fixed tables: the database backends it offers with their display names and
	/// the backend kinds the config file uses for them, and the kinds of attributes it writes.
	/// </summary>
	internal class AddinDefs
	{
		/// <summary>Index into BackendStrings and BackendKinds.</summary>
		internal enum Backend
		{
			openaccess_raldevex = 0,
			raldevex_v5_1 = 1,
			odbc_dbase = 2,
			sqlserver = 3,
			oracle = 4,
			mysql = 5
		}

		/// <summary>The names the user chooses a backend by.</summary>
		internal static readonly string[] BackendStrings = new string[]
		{
			"RaldeVex .NET LOCAL",
			"RaldeVex .NET Server",
			"Microsoft SQL Server",
			"Microsoft SQL Server 2005 / EXPRESS",
			"Oracle",
			"MySql"
		};

		/// <summary>The backend of the config file (backend attribute) each entry stands for.</summary>
		internal static readonly string[] BackendKinds = new string[]
		{
			OpenAccess.Config.ConfigDefs.backend_t7,
			OpenAccess.Config.ConfigDefs.backend_t7,
			OpenAccess.Config.ConfigDefs.backend_mssql,
			OpenAccess.Config.ConfigDefs.backend_mssql,
			OpenAccess.Config.ConfigDefs.backend_oracle,
			OpenAccess.Config.ConfigDefs.backend_mysql
		};

		/// <summary>The display name of a backend kind (its first entry); the kind itself when unknown.</summary>
		internal static string GetBackendString(string backendKind)
		{
			for (int i = 0; i < BackendKinds.Length; i++)
			{
				if (BackendKinds[i] == backendKind)
					return BackendStrings[i];
			}
			return backendKind;
		}

		/// <summary>The backend kind of a display name; the name itself when unknown.</summary>
		internal static string GetBackendKind(string backendString)
		{
			for (int i = 0; i < BackendStrings.Length; i++)
			{
				if (BackendStrings[i] == backendString)
					return BackendKinds[i];
			}
			return backendString;
		}

		/// <summary>The ItemType attribute forms of a collection field.</summary>
		internal enum ItemTypeKind
		{
			NoItemType,
			OneItemType,
			TwoItemTypes,
			GenericOneItemType,
			GenericTwoItemTypes
		}

		/// <summary>The field attributes the metadata window writes.</summary>
		internal enum AttributeCategory
		{
			DFG_ATTRIBUTE,
			TRANSIENT_ATTRIBUTE,
			SERIALIZE_TO_BLOB
		}

		/// <summary>Decides whether a type of the solution is taken.</summary>
		internal delegate bool CheckMethodFunction(VSCodeElement element);
	}
}
