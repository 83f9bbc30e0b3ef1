using System;
using System.Collections;
using System.IO;
using System.Reflection;
using OpenAccess;
using OpenAccess.RT;
using Tests.Engine.Ado;
using Xunit;

namespace Tests.Engine.Query
{
    /// <summary>
    /// OQL and SQL queries through the object scope: objects stored through the scope are found with
    /// IObjectScope.GetOqlQuery and GetSqlQuery, the extent of a class (ExtentHelper) enumerates
    /// them all and the fetch plan of the scope decides which fields the query's select reads.
    /// The model is compiled and enhanced here, behind the enhancer's licence check, and the
    /// factory is made as DatabaseAdapter makes it, behind the runtime's check. MariaDB comes
    /// from BACKEND_MYSQL (build/mariadb.sh).
    /// </summary>
    public class OqlScopeTests
    {
        /// <summary>
        /// Compiled at run time: notes is outside the default fetch group and only in the group
        /// withNotes, which FetchPlanDecidesWhichFieldsTheFirstSelectReads relies on. Names and the
        /// extent test read the Name property of Member.
        /// </summary>
        const string Source = @"
using OpenAccess;
namespace QSample {
  [Persistent]
  public class Town {
    private string name;
    public Town() {}
    public Town(string name) { this.name = name; }
    public string Name { get { return name; } }
  }
  [Persistent]
  public class Member {
    private string name;
    private int age;
    private Town town;
    [DefaultFetchGroup(false)]
    [FetchField(""withNotes"")]
    private string notes;
    public Member() {}
    public Member(string name, int age, Town town, string notes) { this.name = name; this.age = age; this.town = town; this.notes = notes; }
    public string Name { get { return name; } }
    public int Age { get { return age; } }
    public string Notes { get { return notes; } }
  }
}";

        static readonly Assembly Model;
        static readonly Type Member, Town;
        static readonly PersistenceManagerFactory Pmf;
        static readonly Database Db;
        static readonly string Url;

        static OqlScopeTests()
        {
            // The static constructor runs once for the class, so every test shares these three
            // members. A test that changes a stored value has to put it back, as NotesAfterChange
            // does.
            Model = Assembly.LoadFrom(Tests.Engine.Persistence.EnhancerBehindLicenceCheck.EnhancedModel(Source, "QSample"));
            Member = Model.GetType("QSample.Member");
            Town = Model.GetType("QSample.Town");

            // The database is emptied first, so the counts below see only the three members stored
            // here.
            AdoDriverTests.FreshDatabase("backend_query");
            Url = AdoDriverTests.Url("backend_query") + ";User=" + AdoDriverTests.User + ";Password=" + AdoDriverTests.Password;

            // DatabaseAdapter.AssertPersistenceManagerFactory, after ConfigCollector's licence check.
            OpenAccess.SPI.ConfigCollector cc = new OpenAccess.SPI.ConfigCollector(Model, Model);
            Type cbt = typeof(OpenAccess.RT.Metadata.ConfigBuilder);
            // ConfigBuilder's constructor and its Root property are non-public and found by
            // signature. If either changes, the lookup gives null, the static constructor fails,
            // and every test in the class fails with it.
            object cb = cbt.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(string) }, null).Invoke(new object[] { Model.FullName });
            cc.Collect((OpenAccess.SPI.IConfigBuilder) cb, null, false);
            object root = cbt.GetProperty("Root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cb, null);
            OpenAccess.Config.Sql.ConnectionString cs = new OpenAccess.Config.Sql.ConnectionString(Url);
            java.util.Properties props = new java.util.Properties();
            OpenAccess.Config.ConfigManager.SetDefaultGenieProperties(props, cs);
            props.put("OpenAccess.RT.option.ConnectionURL", Url);
            props.put("roots", new com.valvirel.core.metadata.parser.JdoRoot[] { (com.valvirel.core.metadata.parser.JdoRoot) root });
            props.put("OpenAccess.RT.option.IgnoreCache", "true");
            DatabaseAdapter.LoadAssembly(cs);
            Pmf = com.valvirel.core.jdo.BootstrapPMF.getPersistenceManagerFactory(props);

            // The tables come from the factory's own metadata and are created on the fresh
            // database before anything is stored. The script text goes to a StringWriter that is
            // never read.
            com.valvirel.core.jdbc.JdbcStorageManagerFactory smf = (com.valvirel.core.jdbc.JdbcStorageManagerFactory) ((com.valvirel.core.jdo.PersistenceManagerFactoryBase) Pmf).innermostSmf;
            OpenAccess.RT.sql.Connection con = OpenAccess.RT.sql.DriverManager.getConnection(Url, AdoDriverTests.User, AdoDriverTests.Password);
            smf.getSqlDriver().generateDDL(smf.getJdbcMetaData().getTables(), con, new java.io.PrintWriter(new java.io.StringWriter()), false);
            con.close();
            Db = Database.Get(Url);

            // The objects the queries look for, stored through the scope.
            IObjectScope scope = Scope();
            // Berlin is shared by Smith and Jones, and the ages are 30, 40 and 50. The towns are
            // never added themselves, yet the query on x.town.name expects them stored with the
            // members that reference them.
            scope.Transaction.Begin();
            object berlin = Activator.CreateInstance(Town, new object[] { "Berlin" });
            object paris = Activator.CreateInstance(Town, new object[] { "Paris" });
            scope.Add(Activator.CreateInstance(Member, new object[] { "Smith", 30, berlin, "first" }));
            scope.Add(Activator.CreateInstance(Member, new object[] { "Smythe", 40, paris, "second" }));
            scope.Add(Activator.CreateInstance(Member, new object[] { "Jones", 50, berlin, "third" }));
            scope.Transaction.Commit();
            scope.Dispose();
        }

        /// <summary>
        /// The object scope DatabaseAdapter.GetObjectScope makes.
        /// </summary>
        static IObjectScope Scope()
        {
            // ObjectScope is not public and is reached by name, so GetType gives null if it is
            // renamed.
            Type ost = typeof(OpenAccess.RT.Metadata.ConfigBuilder).Assembly.GetType("OpenAccess.RT.ObjectScope");
            ConstructorInfo c = ost.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(com.valvirel.spi.ExtendedPersistenceManager), typeof(Database) }, null);
            // Each call opens a new persistence manager, and each test disposes its scope in
            // finally.
            return (IObjectScope) c.Invoke(new object[] { Pmf.getPersistenceManager(), Db });
        }

        /// <summary>
        /// Keeps the order the query returned. Every element must be a Member, since Name is read
        /// through Member's property.
        /// </summary>
        static string Names(IEnumerable objects)
        {
            ArrayList names = new ArrayList();
            foreach (object o in objects)
                names.Add(Member.GetProperty("Name").GetValue(o, null));
            return string.Join(",", (string[]) names.ToArray(typeof(string)));
        }

        [Fact]
        public void OqlQueryWithWhereParameterAndOrderByReturnsTheObjectsInOrder()
        {
            IObjectScope scope = Scope();
            try
            {
                scope.Transaction.Begin();
                // $1 is bound to 35, which leaves ages 40 and 50; descending gives Jones (50),
                // then Smythe (40).
                IQueryResult r = scope.GetOqlQuery("SELECT * FROM MemberExtent AS x WHERE x.age > $1 ORDER BY x.age DESC").Execute(35);
                Assert.Equal("Jones,Smythe", Names(r));
                // Smith and Jones live in Berlin; ordered by name, that gives Jones,Smith.
                r = scope.GetOqlQuery("SELECT * FROM MemberExtent AS x WHERE x.town.name = $1 ORDER BY x.name").Execute("Berlin");
                Assert.Equal("Jones,Smith", Names(r));
                scope.Transaction.Commit();
            }
            finally
            {
                scope.Dispose();
            }
        }

        [Fact]
        public void CountAndSqlQueryGiveValues()
        {
            IObjectScope scope = Scope();
            try
            {
                scope.Transaction.Begin();
                // Ages 40 and 50 pass, so the count is 2. Convert.ToInt64 lets the check hold
                // whatever integer type the count comes back as.
                IQueryResult count = scope.GetOqlQuery("SELECT COUNT(*) FROM MemberExtent AS x WHERE x.age >= 40").Execute();
                Assert.Equal(2L, Convert.ToInt64(count[0]));
                // The ? takes the value 45 for the declared parameter int maxAge. Smith (30) and
                // Smythe (40) qualify, ordered by name, and each row is the name value itself.
                IQueryResult rows = scope.GetSqlQuery("SELECT name FROM member WHERE age < ? ORDER BY name", null, "int maxAge").Execute(45);
                Assert.Equal(2, rows.Count);
                Assert.Equal("Smith", rows[0]);
                scope.Transaction.Commit();
            }
            finally
            {
                scope.Dispose();
            }
        }

        [Fact]
        public void ExtentEnumeratesEveryObjectOfItsClass()
        {
            IObjectScope scope = Scope();
            try
            {
                scope.Transaction.Begin();
                // An extent gives no order, so the names are sorted before they are compared.
                IExtent extent = OpenAccess.Debug.ExtentHelper.GetExtent(scope, Member);
                ArrayList names = new ArrayList();
                foreach (object o in extent)
                    names.Add(Member.GetProperty("Name").GetValue(o, null));
                names.Sort();
                Assert.Equal("Jones,Smith,Smythe", string.Join(",", (string[]) names.ToArray(typeof(string))));
                scope.Transaction.Commit();
            }
            finally
            {
                scope.Dispose();
            }
        }

        /// <summary>
        /// A field outside the default fetch group comes with the query's select when the scope's
        /// fetch plan names its group: a change made in the database after the query is then not
        /// seen, where without the group the field is read later and the change is.
        /// </summary>
        [Fact]
        public void FetchPlanDecidesWhichFieldsTheFirstSelectReads()
        {
            // Each call puts 'first' back after reading, so the second call and the other tests
            // see the stored value again.
            Assert.Equal("first", NotesAfterChange(true));
            Assert.Equal("changed", NotesAfterChange(false));
        }

        static string NotesAfterChange(bool withGroup)
        {
            IObjectScope scope = Scope();
            try
            {
                // The group is added before the transaction and the query, so the query's select
                // already reads notes.
                if (withGroup)
                    scope.FetchPlan.Add("withNotes");
                scope.Transaction.Begin();
                IQueryResult r = scope.GetOqlQuery("SELECT * FROM MemberExtent AS x WHERE x.name = 'Smith'").Execute();
                object smith = r[0];
                // The update goes through a connection of its own, not through the scope. The
                // outcome without the group depends on this change being visible when the scope
                // reads notes later.
                OpenAccess.RT.sql.Connection con = OpenAccess.RT.sql.DriverManager.getConnection(Url, AdoDriverTests.User, AdoDriverTests.Password);
                OpenAccess.RT.sql.PreparedStatement s = con.prepareStatement("UPDATE member SET notes = ? WHERE name = ?");
                s.setString(1, "changed", false, 40);
                s.setString(2, "Smith", false, 40);
                s.executeUpdate();
                // Without the group, notes is loaded only now, after the change, and reads
                // 'changed'. With the group it was read by the query and stays 'first'.
                string notes = (string) Member.GetProperty("Notes").GetValue(smith, null);
                // Parameter 2 is still bound to Smith, so only parameter 1 is set again.
                s.setString(1, "first", false, 40);
                s.executeUpdate();
                con.close();
                scope.Transaction.Commit();
                return notes;
            }
            finally
            {
                scope.Dispose();
            }
        }

        /// <summary>
        /// FetchGroupCollector gathers what a fetch group reaches from a root: the Deep group
        /// follows the references, the Default one stays with the root.
        /// </summary>
        [Fact]
        public void FetchGroupCollectorFollowsTheGroup()
        {
            IObjectScope scope = Scope();
            try
            {
                scope.Transaction.Begin();
                object smith = scope.GetOqlQuery("SELECT * FROM MemberExtent AS x WHERE x.name = 'Smith'").Execute()[0];
                ArrayList deep = new ArrayList();
                // Smith and his town Berlin are reached, compared as sorted type names.
                foreach (object o in new FetchGroupCollector(FetchGroupCollector.DeepFetchGroup).Collect(smith))
                    deep.Add(o.GetType().Name);
                deep.Sort();
                Assert.Equal("Member,Town", string.Join(",", (string[]) deep.ToArray(typeof(string))));
                int n = 0;
                // The default group stays with the root, so only Smith is collected.
                foreach (object o in new FetchGroupCollector(FetchGroupCollector.DefaultFetchGroup).Collect(smith))
                    n++;
                Assert.Equal(1, n);
                scope.Transaction.Commit();
            }
            finally
            {
                scope.Dispose();
            }
        }

        [Fact]
        public void MalformedOqlGivesTheParseError()
        {
            IObjectScope scope = Scope();
            try
            {
                scope.Transaction.Begin();
                OpenAccess.Exceptions.QueryException e = Assert.Throws<OpenAccess.Exceptions.QueryException>(
                    () => scope.GetOqlQuery("SELECT * FROMM MemberExtent").Execute());
                Assert.Contains("line 1:10", e.Message);
                // Rolled back rather than committed, since the query failed.
                scope.Transaction.Rollback();
            }
            finally
            {
                scope.Dispose();
            }
        }
    }
}
