using com.valvirel.core.jdbc.sql;
using OpenAccess.RT.sql;
using Xunit;

namespace Tests.Engine.Ado
{
    /// <summary>
    /// The runtime pairs the ADO.NET driver with the SQL dialect of each backend.
    /// </summary>
    public class SqlDriverDialectTests
    {
        [Fact]
        public void EachBackendGetsItsDialect()
        {
            Driver driver = AdoDriverTests.LoadDriver();
            Assert.IsType<MySqlSqlDriver>(SqlDriver.createSqlDriver("mysql", driver));
            Assert.IsType<MsSqlDriver>(SqlDriver.createSqlDriver("mssql", driver));
            Assert.IsType<OracleSqlDriver>(SqlDriver.createSqlDriver("oracle", driver));
        }
    }
}
