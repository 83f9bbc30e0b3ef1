namespace OpenAccess.Config.Sql
{
	/// <summary>
	/// The driver of a connection string ("Driver=" key, parsed ignoring case); unknown until set,
	/// and then read as genericADO2.
	/// </summary>
	public enum DriverEnumeration
	{
		unknown,
		ntds,
		odp,
		genericADO2,

		// The runtime (DatabaseAdapter.LoadAssembly) names the same drivers after the assemblies
		// it loads for them.
		SQLServer = ntds,
		Oracle = odp,
		ADONET = genericADO2
	}
}
