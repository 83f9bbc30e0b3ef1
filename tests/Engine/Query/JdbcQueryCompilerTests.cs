using System;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.query;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdo;
using com.valvirel.core.metadata;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using Tests.Engine.Ado;
using Tests.Engine.Sql;
using Xunit;

namespace Tests.Engine.Query
{
    // The classes of the model below; the compiler only needs their names.
    public class QPerson { }
    public class QAddress { }

    /// <summary>
    /// The OQL chain behind the persistence manager: the backend's OQL parser and walkers turn
    /// the text into query nodes and JdbcQueryCompiler turns these into SQL on the mapped tables.
    /// The SQL runs against the MariaDB that BACKEND_MYSQL names (build/mariadb.sh), with the
    /// parameters set by the compiled query. The model is a person with a reference to an
    /// address, mapped as the metadata builder maps it.
    /// </summary>
    public class JdbcQueryCompilerTests
    {
        static readonly MySqlSqlDriver Driver = new MySqlSqlDriver();
        static readonly ModelMetaData Model;
        static readonly FieldMetaData PersonName, PersonAge;

        /// <summary>
        /// A null type marks a reference field. Its typeCode stays 0, and its column takes the int
        /// type code, because it holds an INTEGER key.
        /// </summary>
        static FieldMetaData Field(ClassMetaData cmd, string name, Type type, JdbcField store, int stateFieldNo)
        {
            FieldMetaData f = new FieldMetaData();
            f.name = name;
            f.classMetaData = cmd;
            f.typeCode = type == null ? 0 : MDStaticUtils.toTypeCode(ClassHelper.FromType(type));
            f.storeField = store;
            f.stateFieldNo = stateFieldNo;
            // The store field links back to its field metadata.
            store.fmd = f;
            // The builder gives each column the type code of its field; a reference column takes
            // that of the key it holds.
            store.mainTableCols[0].javaTypeCode = type == null ? MDStaticUtils.toTypeCode(ClassHelper.FromType(typeof(int))) : f.typeCode;
            return f;
        }

        static JdbcField Store(JdbcField f, JdbcTable t, JdbcColumn c)
        {
            f.mainTable = t;
            f.mainTableCols = new JdbcColumn[] { c };
            return f;
        }

        static ClassMetaData Class(Type type, JdbcTable table, int classId)
        {
            ClassMetaData cmd = new ClassMetaData(null, ClassHelper.FromType(type));
            JdbcClass jc = new JdbcClass(cmd, Driver);
            jc.table = table;
            cmd.storeClass = jc;
            cmd.classId = classId;
            return cmd;
        }

        /// <summary>
        /// The column indices used below (cols[1], cols[2], cols[3]) follow the order passed to
        /// Table. That order also matches the CREATE TABLE at Connect, whose INSERTs are
        /// positional.
        /// </summary>
        static JdbcQueryCompilerTests()
        {
            JdbcTable address = SqlDriverSqlTests.Table("q_address",
                SqlDriverSqlTests.Column(Driver, "id", Types.INTEGER, false),
                SqlDriverSqlTests.Column(Driver, "city", Types.VARCHAR, true));
            JdbcTable person = SqlDriverSqlTests.Table("q_person",
                SqlDriverSqlTests.Column(Driver, "id", Types.INTEGER, false),
                SqlDriverSqlTests.Column(Driver, "name", Types.VARCHAR, true),
                SqlDriverSqlTests.Column(Driver, "age", Types.INTEGER, false),
                SqlDriverSqlTests.Column(Driver, "address_id", Types.INTEGER, true));
            ClassMetaData a = Class(typeof(QAddress), address, 1);
            ClassMetaData p = Class(typeof(QPerson), person, 2);
            a.fields = new FieldMetaData[] { Field(a, "city", typeof(string), Store(new JdbcField(), address, address.cols[1]), 0) };
            PersonName = Field(p, "name", typeof(string), Store(new JdbcField(), person, person.cols[1]), 0);
            // stateFieldNo numbers the fields within their class: person gets name 0, age 1,
            // address 2, and address gets city 0.
            PersonAge = Field(p, "age", typeof(int), Store(new JdbcField(), person, person.cols[2]), 1);
            JdbcRefField toAddress = (JdbcRefField) Store(new JdbcRefField(), person, person.cols[3]);
            toAddress.targetClass = a;
            FieldMetaData addressField = Field(p, "address", null, toAddress, 2);
            addressField.typeMetaData = a;
            p.fields = new FieldMetaData[] { PersonName, PersonAge, addressField };
            Model = new ModelMetaData();
            Model.setClasses(new ClassMetaData[] { a, p });
        }

        static Connection Connect()
        {
            Connection con = AdoDriverTests.Connect(AdoDriverTests.Database);
            Statement s = con.createStatement();
            // The tables are dropped and refilled on each connect, so every test starts from the
            // same four rows.
            s.executeUpdate("DROP TABLE IF EXISTS q_person");
            s.executeUpdate("DROP TABLE IF EXISTS q_address");
            s.executeUpdate("CREATE TABLE q_address (id INT NOT NULL PRIMARY KEY, city VARCHAR(40)) ENGINE=InnoDB");
            s.executeUpdate("CREATE TABLE q_person (id INT NOT NULL PRIMARY KEY, name VARCHAR(40), age INT NOT NULL, address_id INT) ENGINE=InnoDB");
            s.close();
            PreparedStatement address = con.prepareStatement("INSERT INTO q_address VALUES (?, ?)");
            Insert(address, 1, "Berlin");
            Insert(address, 2, "Paris");
            PreparedStatement person = con.prepareStatement("INSERT INTO q_person VALUES (?, ?, ?, ?)");
            Insert(person, 1, "Smith", 30, 1);
            Insert(person, 2, "Smythe", 40, 2);
            Insert(person, 3, "Jones", 50, 1);
            // The last person has no address. The outer join in the ordering test keeps this row,
            // and the Berlin filter drops it.
            Insert(person, 4, "Nobody", 60, null);
            address.close();
            person.close();
            return con;
        }

        static void Insert(PreparedStatement ps, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
                ps.setObject(i + 1, values[i], values[i] is string ? Types.VARCHAR : Types.INTEGER, 0);
            ps.executeUpdate();
        }

        static JdbcCompiledQuery Compile(string oql)
        {
            QueryDetails q = new QueryDetails();
            q.setLanguage(QueryDetails.LANGUAGE_OQL);
            q.setFilter(oql);
            return new JdbcQueryCompiler(Model, Driver).compile(q);
        }

        /// <summary>
        /// Runs the query and gives the first column of each row, as the runtime reads the key of
        /// each instance or the first value of a projection.
        /// </summary>
        static string Run(Connection con, JdbcCompiledQuery cq, params object[] args)
        {
            // A select * query selects instances. Its fields must be chosen before getSql, and the
            // first column read is then the key.
            if (cq.isDefaultResult() && !cq.isSqlQuery())
                cq.selectInstances(new FieldMetaData[] { PersonName, PersonAge });
            PreparedStatement ps = con.prepareStatement(cq.getSql(false, false));
            cq.setParameters(ps, args);
            ResultSet rs = ps.executeQuery();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            while (rs.next())
                sb.Append(sb.Length == 0 ? "" : ",").Append(rs.getObject(1));
            rs.close();
            ps.close();
            return sb.ToString();
        }

        [Fact]
        public void LikeParameterTakesTheQueryWildcards()
        {
            Connection con = Connect();
            try
            {
                JdbcCompiledQuery cq = Compile("select * from QPersonExtent AS x where x.name like $1 and x.age > 20 order by x.age desc");
                Assert.True(cq.isDefaultResult());
                Assert.Equal(1, cq.getParamCount());
                // The query wildcard * matches both Smith (id 1, age 30) and Smythe (id 2, age
                // 40). The descending age order gives "2,1".
                Assert.Equal("2,1", Run(con, cq, "Sm*"));
            }
            finally
            {
                con.close();
            }
        }

        /// <summary>
        /// A filter through a reference needs the referred row; an ordering through it does not,
        /// so its join keeps the rows without one.
        /// </summary>
        [Fact]
        public void OrderingByAPathKeepsObjectsWithoutTheReferredObject()
        {
            Connection con = Connect();
            try
            {
                // By city descending: Paris (2), then Berlin (1 at age 30, 3 at age 50), then 4,
                // whose null city MySQL sorts last in descending order.
                Assert.Equal("2,1,3,4", Run(con, Compile("select * from QPersonExtent x order by x.address.city desc, x.age")));
                // Berlin holds 1 Smith and 3 Jones. Ordered by name, Jones comes first, giving
                // "3,1".
                Assert.Equal("3,1", Run(con, Compile("select * from QPersonExtent x where x.address.city = $1 order by x.name"), "Berlin"));
            }
            finally
            {
                con.close();
            }
        }

        [Fact]
        public void ProjectionAndCountWithNotAndOr()
        {
            Connection con = Connect();
            try
            {
                JdbcCompiledQuery count = Compile("select count(*) from QPersonExtent x where x.age >= 40 or x.name = 'Smith'");
                Assert.False(count.isDefaultResult());
                Assert.True(count.isUnique());
                // Ages 40, 50 and 60 give ids 2, 3 and 4, and Smith adds 1, for a count of 4.
                Assert.Equal("4", Run(con, count));
                JdbcCompiledQuery names = Compile("select x.name from QPersonExtent x where not (x.address.city = 'Berlin') order by x.name");
                Assert.False(names.isUnique());
                // Only Paris remains. Nobody has no address row, so the filter's join drops that
                // person.
                Assert.Equal("Smythe", Run(con, names));
            }
            finally
            {
                con.close();
            }
        }

        [Fact]
        public void FieldsNotInTheModelAndUnsupportedExpressionsAreQueryErrors()
        {
            OpenAccess.Exceptions.QueryException e = Assert.Throws<OpenAccess.Exceptions.QueryException>(
                () => Compile("select * from QPersonExtent x where x.salary > 1"));
            // The error names the unknown field.
            Assert.Contains("salary", e.Message);
            // group by is rejected at compile time. Only the base Exception type is pinned.
            Assert.ThrowsAny<Exception>(() => Compile("select * from QPersonExtent x group by x.age"));
        }
    }
}
