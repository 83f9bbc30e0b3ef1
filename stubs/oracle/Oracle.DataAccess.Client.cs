// Stand-in for Oracle's ADO.NET provider ODP.NET (assembly Oracle.DataAccess, namespace
// Oracle.DataAccess.Client), which no package registry serves. It carries only the members
// OracleODPFactory uses. There is no Oracle client library here, so a connection can never reach a
// server: Open always fails with an OracleException, as the real provider does when no listener
// answers.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
	public sealed class OracleConnection : DbConnection
	{
		private string connectionString;

		public OracleConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public override string Database
		{
			get { return ""; }
		}

		public override string DataSource
		{
			get { return ""; }
		}

		public override string ServerVersion
		{
			get { throw new InvalidOperationException("Connection is not open."); }
		}

		public override ConnectionState State
		{
			get { return ConnectionState.Closed; }
		}

		public override void Open()
		{
			throw new OracleException(12541, "ORA-12541: TNS:no listener (Oracle Data Provider stand-in: no Oracle client or server is available)");
		}

		public override void Close()
		{
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new InvalidOperationException("Connection is not open.");
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new InvalidOperationException("Connection is not open.");
		}

		protected override DbCommand CreateDbCommand()
		{
			throw new InvalidOperationException("Connection is not open.");
		}
	}

	/// <summary>
	/// Commands come only from an open connection, so none is ever made here.
	/// </summary>
	public abstract class OracleCommand : DbCommand
	{
		/// <summary>
		/// Bytes fetched per round trip.
		/// </summary>
		public long FetchSize { get; set; }

		/// <summary>
		/// Bytes one row of the command's result takes.
		/// </summary>
		public abstract long RowSize { get; }
	}

	/// <summary>
	/// Readers come only from an open connection, so none is ever made here.
	/// </summary>
	public abstract class OracleDataReader : DbDataReader
	{
	}

	public enum OracleDbType
	{
		RefCursor,
		TimeStamp
	}

	public sealed class OracleParameter : DbParameter
	{
		public OracleParameter(string parameterName, object obj)
		{
			ParameterName = parameterName;
			Value = obj;
		}

		public OracleDbType OracleDbType { get; set; }
		public override DbType DbType { get; set; }
		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value { get; set; }

		public override void ResetDbType()
		{
			DbType = DbType.String;
		}
	}

	[Serializable]
	public sealed class OracleException : DbException
	{
		private readonly int number;

		internal OracleException(int number, string message)
			: base(message)
		{
			this.number = number;
		}

		/// <summary>
		/// The ORA- error number.
		/// </summary>
		public int Number
		{
			get { return number; }
		}
	}
}
