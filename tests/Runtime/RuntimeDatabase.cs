using System;
using System.Reflection;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using Tests.Engine.Ado;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Runtime
{
    /// <summary>
    /// A Database of the persistence tests' model opened as Database.GetObjectScope opens it, from
    /// the point behind the licence check: DatabaseAdapter.AssertPersistenceManagerFactory has the
    /// properties set on the database (DatabaseHelper.SetProperty) win over those of its URL, adds
    /// the metadata ConfigCollector collected from the enhanced model ("roots", here those of the
    /// persistence tests' own factory) and keeps the factory Helper.getPersistenceManagerFactory
    /// makes.
    /// </summary>
    internal static class RuntimeDatabase
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The URL of the persistence tests' database, written in another order, so that the
        /// registry hands out a Database of its own.
        /// </summary>
        internal static readonly string Url = AdoDriverTests.Url(Db) + ";Password=" + AdoDriverTests.Password + ";User=" + AdoDriverTests.User;

        /// <summary>
        /// The properties of the factory behind the persistence tests' scopes: the URL's and the
        /// metadata of the enhanced model ("roots").
        /// </summary>
        internal static java.util.Properties ModelProperties()
        {
            return Factory.getProperties();
        }

        internal static Database Open(Database db)
        {
            DatabaseAdapter adapter = (DatabaseAdapter)db.Adapter;
            if (adapter.IsOpened)
                return db;
            java.util.Properties pmfProps = (java.util.Properties)typeof(DatabaseAdapter).GetField("pmfProps", Private).GetValue(adapter);
            java.util.Properties config = UrlProperties(adapter.ConnectionURL);
            for (java.util.Enumeration keys = config.keys(); keys.hasMoreElements();)
            {
                string key = (string)keys.nextElement();
                if (pmfProps.getProperty(key) == null)
                    pmfProps.setProperty(key, config.getProperty(key));
            }
            pmfProps.put("roots", ModelProperties().get("roots"));
            pmfProps.put("OpenAccess.RT.option.IgnoreCache", "true");
            typeof(DatabaseAdapter).GetField("pmf", Private).SetValue(adapter, Helper.getPersistenceManagerFactory(pmfProps));
            return db;
        }

        /// <summary>The connections open on the model's database (the runtime does not pool in the driver).</summary>
        internal static int ServerConnections()
        {
            Connection con = AdoDriverTests.Connect(AdoDriverTests.Database);
            try
            {
                PreparedStatement s = con.prepareStatement("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE DB = ?");
                s.setString(1, "backend_pm", false, 64);
                ResultSet rs = s.executeQuery();
                rs.next();
                int n = rs.getInt(1);
                rs.close();
                s.close();
                return n;
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>An update made behind the runtime's back.</summary>
        internal static void Update(string sql, params long[] values)
        {
            Connection con = AdoDriverTests.Connect(Db);
            try
            {
                PreparedStatement ps = con.prepareStatement(sql);
                for (int i = 0; i < values.Length; i++)
                    ps.setLong(i + 1, values[i]);
                ps.executeUpdate();
                ps.close();
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>Disposes a scope; a transaction a failed step left open is rolled back first.</summary>
        internal static void Close(IObjectScope scope)
        {
            if (scope.Transaction.IsActive)
                scope.Transaction.Rollback();
            scope.Dispose();
        }
    }
}
