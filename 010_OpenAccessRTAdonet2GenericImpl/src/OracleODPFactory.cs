/*
 * Supplies the ODP.NET-specific pieces of the ADO.NET layer. It opens Oracle connections, builds
 * typed parameters, tunes the fetch size and reads ref-cursor output parameters through a data
 * reader. The HasRows property is looked up once by reflection in the constructor and reused for
 * every reader. Oracle errors become SQLException carrying the provider's error number, and other
 * exceptions go to the shared helper.
 */
namespace OpenAccess.RT.Adonet2Generic.Impl {
    using System.Data;
    using System.Reflection;

    /// <summary>
    /// Implementation of the AdoFactory interface. This class implements the
    /// specific details when using the Oracle Data Provider ODP.NET.
    /// </summary>
    internal class OracleODPFactory : OracleFactory, IADOFactory {

        /// <summary>
        /// Null when the reader type has no HasRows property, in which case HasRows always reports
        /// true.
        /// </summary>
        private PropertyInfo hasRowsProp;

        public OracleODPFactory() {
            System.Type t = typeof(Oracle.DataAccess.Client.OracleDataReader);
            this.hasRowsProp = t.GetProperty("HasRows");
        }

        bool IADOFactory.HasRows(IDataReader rdr) {
            // A missing property makes every reader count as having rows, so emptiness is then
            // only found by reading.
            return (hasRowsProp == null) || (bool)(hasRowsProp.GetValue(rdr, null));
        }

        internal override IDbConnection _CreateConnection(string cs) {
            return new Oracle.DataAccess.Client.OracleConnection(cs);
        }

        internal override string IntegratedSecurityString() {
            return "User Id=/;";
        }

        void IADOFactory.SetFetchSize(CommandImp command, int rowNum) {
            Oracle.DataAccess.Client.OracleCommand cmd = command.ADO as Oracle.DataAccess.Client.OracleCommand;
            if (cmd != null) {
                //Oracle Optimization for faster DataRead
                cmd.FetchSize = rowNum * cmd.RowSize;
            }
        }

        object IADOFactory.AdaptParameterType(ulong x) {
            // The ulong is passed as a decimal, which holds any value up to ulong.MaxValue without
            // loss.
            return (decimal)x;
        }

        IDataReader IADOFactory.OutputParamReader(object x) {
            return ((Oracle.DataAccess.Types.OracleRefCursor)x).GetDataReader();
        }

        public override IDbDataParameter CreateParameter(string parameterName, object parameterValue, DbType dbType, int sqlType) {
            Oracle.DataAccess.Client.OracleParameter op;
            if (parameterValue is System.SByte) {
                // SByte is not CLS compliant, so it is passed as short
                short temp = (System.SByte)parameterValue;
                op = new Oracle.DataAccess.Client.OracleParameter(parameterName, temp);
            } else {
                op = new Oracle.DataAccess.Client.OracleParameter(parameterName, parameterValue);
            }

            // Order matters here. DbType.Object always means a ref cursor, and SQL type 93 then
            // forces TimeStamp. For UInt64, the type chosen from the value by the constructor is
            // kept.
            if (dbType == DbType.Object)
                op.OracleDbType = Oracle.DataAccess.Client.OracleDbType.RefCursor;
            else if (sqlType == 93) // SQL TIMESTAMP
                op.OracleDbType = Oracle.DataAccess.Client.OracleDbType.TimeStamp;
            else if (dbType != DbType.UInt64)
                op.DbType = dbType;

            return op;
        }

        public override System.Exception MapException(System.Exception exc) {
            if (exc is Oracle.DataAccess.Client.OracleException) {

                string message = exc.Message;
                int number = -1;
                try {
                    // Reading Number can throw. In that case number stays -1, and an empty message
                    // is replaced with a hint about the installation.
                    number = ((Oracle.DataAccess.Client.OracleException)exc).Number;
                } catch (System.Exception) {
                    if (message.Length == 0) {
                        message = "System Error: Please check your Oracle installation/path.";

                    }

                }
                
               return new OpenAccess.RT.sql.SQLException( message, "", number );
            }
            return IADOFactoryHelper.MapException(exc );
        }

    }

}
