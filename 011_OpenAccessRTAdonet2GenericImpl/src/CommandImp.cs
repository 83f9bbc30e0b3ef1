using System;
using System.Data;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// The provider's command as the statements use it. Every call that reaches the database is
	/// written to the ADO trace, with the connection and transaction it runs under, when tracing is
	/// on.
	/// </summary>
	internal sealed class CommandImp : IDbCommand
	{
		private readonly IDbCommand ado;

		internal CommandImp(IDbCommand ado)
		{
			this.ado = ado;
			if (Trace.Enabled)
				Trace.WriteLine(this, AdoEvent.CREATECOMMAND);
		}

		/// <summary>
		/// The provider's own command, for provider specific settings.
		/// </summary>
		internal IDbCommand ADO
		{
			get { return ado; }
		}

		public IDbConnection Connection
		{
			get { return ado.Connection; }
			set { ado.Connection = value; }
		}

		public IDbTransaction Transaction
		{
			get { return ado.Transaction; }
			set { ado.Transaction = value; }
		}

		public string CommandText
		{
			get { return ado.CommandText; }
			set { ado.CommandText = value; }
		}

		public int CommandTimeout
		{
			get { return ado.CommandTimeout; }
			set { ado.CommandTimeout = value; }
		}

		public CommandType CommandType
		{
			get { return ado.CommandType; }
			set { ado.CommandType = value; }
		}

		public IDataParameterCollection Parameters
		{
			get { return ado.Parameters; }
		}

		public UpdateRowSource UpdatedRowSource
		{
			get { return ado.UpdatedRowSource; }
			set { ado.UpdatedRowSource = value; }
		}

		public void Cancel()
		{
			ado.Cancel();
		}

		public IDbDataParameter CreateParameter()
		{
			return ado.CreateParameter();
		}

		public void Prepare()
		{
			if (Trace.Enabled)
				Trace.WriteLine(this, AdoEvent.PREPARE);
			ado.Prepare();
		}

		public int ExecuteNonQuery()
		{
			if (Trace.Enabled)
				Trace.WriteLine(this, AdoEvent.EXECUTENONQUERY);
			return ado.ExecuteNonQuery();
		}

		public IDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			if (Trace.Enabled)
				Trace.WriteLine(this, AdoEvent.EXECUTEREADER);
			return ado.ExecuteReader(behavior);
		}

		public object ExecuteScalar()
		{
			if (Trace.Enabled)
				Trace.WriteLine(this, AdoEvent.EXECUTEREADER);
			return ado.ExecuteScalar();
		}

		public void Dispose()
		{
			if (Trace.Enabled)
				Trace.WriteLine(this, AdoEvent.DISPOSECOMMAND);
			ado.Dispose();
		}
	}
}
