namespace OpenAccess.Config.Sql
{
	/// <summary>
	/// The database backend of a connection string ("Backend=" key, parsed ignoring case). No
	/// value stands for a missing key.
	/// </summary>
	public enum BackendEnumeration
	{
		mssql = 1,
		oracle,
		mysql
	}
}
