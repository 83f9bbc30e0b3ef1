using com.valvirel.core.common.config;
using com.valvirel.core.jdbc;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.metadata;
using com.valvirel.core.metadata.parser;
using Xunit;

namespace Tests.Engine.Metadata
{
    /// <summary>
    /// The metadata builder turns the mapping of two persistent classes (a purchase
    /// referencing its customer, a customer holding a list of orders) into classes, fields,
    /// tables and columns for MySQL.
    /// </summary>
    public class MetaDataBuilderTests
    {
        const string Ns = "Tests.Engine.Metadata";

        /// <summary>
        /// Wraps the class elements in a namespace named Ns, so every class resolves as Ns plus its
        /// name. With quiet set, build errors are kept on the model instead of thrown.
        /// InverseFieldThatDoesNotExistIsAnError relies on both behaviours.
        /// </summary>
        static ModelMetaData Build(string classesXml, bool quiet)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml("<mapping><namespace name=\"" + Ns + "\">" + classesXml + "</namespace></mapping>");
            MetaDataParser parser = new MetaDataParser();
            parser.init("test");
            JdoRoot root = parser.parse(doc.DocumentElement);

            java.util.Properties props = new java.util.Properties();
            // Selects MySQL, so the column types asserted below are MySQL ones, such as BIGINT and
            // VARCHAR.
            props.setProperty("valvirel.db", "mysql");
            ConfigInfo config = new ConfigParser().parse(props);
            JdbcConfig jdbcConfig = new JdbcConfigParser().parse(config);
            JdbcMetaDataBuilder mdb = new JdbcMetaDataBuilder(config, jdbcConfig, null, new MySqlSqlDriver(), quiet);
            return mdb.buildMetaData(new JdoRoot[] { root });
        }

        /// <summary>
        /// Looks the class up by its full name. The cast holds because the builder gives each class
        /// a JdbcClass as its store class.
        /// </summary>
        static JdbcTable Table(ModelMetaData jmd, string cls)
        {
            return ((JdbcClass)jmd.getClassMetaData(Ns + "." + cls).storeClass).table;
        }

        [Fact]
        public void ReferenceBecomesForeignKeyAndListBecomesLinkTable()
        {
            // The class elements declare no fields. The fields come from the private members of
            // Customer and Purchase below, so renaming or removing those changes these assertions.
            ModelMetaData jmd = Build("<class name=\"Customer\"/><class name=\"Purchase\"/>", false);

            ClassMetaData customer = jmd.getClassMetaData(Ns + ".Customer");
            ClassMetaData purchase = jmd.getClassMetaData(Ns + ".Purchase");
            // Fields in name order, as the enhancer numbers its slots.
            Assert.Equal(new[] { "name", "orders" }, new[] { customer.fields[0].name, customer.fields[1].name });
            // The fields are name and orders in name order, so orders takes slot 1.
            Assert.Equal(1, customer.fields[1].managedFieldNo);
            // The element type comes from the generic argument of IList<Purchase>.
            Assert.Same(purchase, customer.fields[1].elementTypeMetaData);
            Assert.Same(customer, purchase.getFieldMetaData("customer").typeMetaData);

            JdbcTable customerTable = Table(jmd, "Customer");
            JdbcTable purchaseTable = Table(jmd, "Purchase");
            Assert.Equal("customer", customerTable.name);
            // The key column is named after the table. It is not autoinc because keys come from
            // the key generator counted at the end of this test.
            Assert.Equal("customer_id", customerTable.pk[0].name);
            Assert.Equal("BIGINT", customerTable.pk[0].sqlType);
            Assert.False(customerTable.pk[0].autoinc);
            Assert.Equal("VARCHAR", customerTable.findCol("name").sqlType);

            JdbcRefField customerRef = (JdbcRefField)purchase.getFieldMetaData("customer").storeField;
            // The reference column takes the name of the referred table's key column and lives in
            // the referring table, with a constraint pointing to the customer table.
            Assert.Equal("customer_id", customerRef.cols[0].name);
            Assert.Same(purchaseTable, customerRef.cols[0].table);
            Assert.Same(customerTable, customerRef.constraint.dest);
            Assert.Contains(customerRef.constraint, purchaseTable.constraints);

            JdbcLinkCollectionField orders = (JdbcLinkCollectionField)customer.getFieldMetaData("orders").storeField;
            Assert.Equal("customer_orders", orders.linkTable.name);
            // Column order in the link table is owner key, sequence, element key.
            Assert.Equal(new[] { "customer_id", "seq", "purchase_id" }, new[] { orders.linkTable.cols[0].name, orders.linkTable.cols[1].name, orders.linkTable.cols[2].name });
            // The link table key is owner key plus sequence, not the element key, so a list may
            // hold the same purchase twice.
            Assert.Equal(2, orders.linkTable.pk.Length);
            Assert.Same(orders.sequenceColumn, orders.linkTable.pk[1]);

            // The three tables and that of the default (HIGHLOW) key generator.
            java.util.ArrayList tables = ((JdbcMetaData)jmd.jdbcMetaData).getTables();
            // Four tables: customer, purchase, customer_orders and the key generator's table.
            Assert.Equal(4, tables.size());
            Assert.True(tables.contains(orders.linkTable));
        }

        [Fact]
        public void InverseListIsReadThroughTheForeignKeyOfTheReference()
        {
            // The inverse extension names Purchase.customer, so orders is read through that
            // reference's foreign key.
            ModelMetaData jmd = Build(
                "<class name=\"Customer\"><field name=\"orders\"><collection element-type=\"Purchase\">" +
                "<extension vendor-name=\"valvirel\" key=\"inverse\" value=\"customer\"/></collection></field></class>" +
                "<class name=\"Purchase\"/>", false);

            FieldMetaData orders = jmd.getClassMetaData(Ns + ".Customer").getFieldMetaData("orders");
            FieldMetaData customer = jmd.getClassMetaData(Ns + ".Purchase").getFieldMetaData("customer");
            Assert.True(orders.isMaster());
            Assert.True(customer.isDetail);
            Assert.Same(customer, orders.inverseFieldMetaData);
            JdbcFKCollectionField f = (JdbcFKCollectionField)orders.storeField;
            Assert.Same(customer.storeField, f.fkField);
            // With no link table there are three tables: customer, purchase and the key
            // generator's.
            Assert.Equal(3, ((JdbcMetaData)jmd.jdbcMetaData).getTables().size());
        }

        [Fact]
        public void PersistentAttributesAreCollectedIntoTheModel()
        {
            // The runtime's path: ConfigCollector reads the [Persistent] classes into the
            // ConfigBuilder's JDO tree, which JdbcMetaDataBuilder turns into the model. Only the
            // package of this test's classes is kept; the assembly holds other tests' classes.
            OpenAccess.SPI.IConfigBuilder cb = new OpenAccess.RT.BackendImpl().GetConfigBuilder();
            new OpenAccess.SPI.ConfigCollector(typeof(Attributed.Shop).Assembly, typeof(Attributed.Shop).Assembly).Collect(cb, null, false);
            // Root is a non-public instance property, read by reflection. Renaming it makes
            // GetValue fail here.
            JdoRoot root = (JdoRoot)cb.GetType().GetProperty("Root",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cb, null);
            // Assigning the filtered array to root.packages removes the packages of other tests'
            // classes before the build.
            root.packages = System.Array.FindAll(root.packages, p => p.name == Ns + ".Attributed");
            Assert.Single(root.packages);

            java.util.Properties props = new java.util.Properties();
            props.setProperty("valvirel.db", "mysql");
            ConfigInfo config = new ConfigParser().parse(props);
            ModelMetaData jmd = new JdbcMetaDataBuilder(config, new JdbcConfigParser().parse(config), null, new MySqlSqlDriver(), false)
                .buildMetaData(new JdoRoot[] { root });

            ClassMetaData shop = jmd.getClassMetaData(Ns + ".Attributed.Shop");
            ClassMetaData item = jmd.getClassMetaData(Ns + ".Attributed.Item");
            Assert.Same(shop, item.getFieldMetaData("shop").typeMetaData);
            Assert.Same(item, shop.getFieldMetaData("items").elementTypeMetaData);
            JdbcTable itemTable = ((JdbcClass)item.storeClass).table;
            // The reference column is named after Shop's key column.
            Assert.Equal("shop_id", ((JdbcRefField)item.getFieldMetaData("shop").storeField).cols[0].name);
            // A nullable int is a simple field in a nullable INTEGER column.
            JdbcColumn count = itemTable.findCol("count");
            Assert.Equal("INTEGER", count.sqlType);
            Assert.True(count.nulls);
            Assert.Equal("shop_items", ((JdbcLinkCollectionField)shop.getFieldMetaData("items").storeField).linkTable.name);
            // A [Transient] member gets no field metadata, so the lookup gives null.
            Assert.Null(shop.getFieldMetaData("loaded"));
        }

        [Fact]
        public void JdomDocumentIsParsedThroughSaxEvents()
        {
            // The workbench's way: its JDOM mapping documents go to the parser as SAX events.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml("<mapping><namespace name=\"" + Ns + "\"><class name=\"Customer\"><field name=\"orders\">" +
                "<collection element-type=\"Purchase\"><extension vendor-name=\"valvirel\" key=\"inverse\" value=\"customer\"/>" +
                "</collection></field></class></namespace></mapping>");
            // DotNetBuilder turns the XmlDocument into a JDOM document, which SAXOutputter then
            // replays as SAX events into the parser.
            org.jdom.Document jdom = new org.jdom.input.DotNetBuilder().build(doc);
            MetaDataParser parser = new MetaDataParser();
            parser.init("customer.mapping");
            new org.jdom.output.SAXOutputter(parser).output(jdom);

            // getJdoRoot is read only after output has sent the whole document.
            JdoRoot root = parser.getJdoRoot();
            Assert.Equal(Ns, root.packages[0].name);
            JdoClass customer = root.packages[0].classes[0];
            Assert.Equal("Customer", customer.name);
            // The collection is the first and only element of the class.
            JdoField orders = (JdoField)customer.elements[0];
            Assert.Equal("orders", orders.name);
            Assert.Equal("Purchase", orders.collection.elementType);
        }

        [Fact]
        public void InverseFieldThatDoesNotExistIsAnError()
        {
            string xml = "<class name=\"Customer\"><field name=\"orders\"><collection element-type=\"Purchase\">" +
                "<extension vendor-name=\"valvirel\" key=\"inverse\" value=\"buyer\"/></collection></field></class>" +
                "<class name=\"Purchase\"/>";
            // Without quiet, the unknown inverse field "buyer" makes the build throw.
            Assert.ThrowsAny<java.lang.RuntimeException>(() => Build(xml, false));

            // With quiet, the same mapping builds, and the error is kept on the model, naming the
            // missing field.
            ModelMetaData jmd = Build(xml, true);
            java.util.List errors = jmd.getErrors();
            Assert.Equal(1, errors.size());
            Assert.Contains("buyer", errors.get(0).ToString());
        }
    }

    /// <summary>
    /// These members are never used in C#. The metadata builder reads them to map the class.
    /// </summary>
    public class Customer
    {
        private string name;
        private System.Collections.Generic.IList<Purchase> orders;
    }

    public class Purchase
    {
        private Customer customer;
        private int amount;
    }

    namespace Attributed
    {
        [OpenAccess.Persistent]
        public class Shop
        {
            private string title;
            [OpenAccess.ItemType(typeof(Item))]
            private System.Collections.IList items;
            [OpenAccess.Transient]
            private bool loaded;
        }

        [OpenAccess.Persistent]
        public class Item
        {
            private Shop shop;
            private int? count;
        }
    }
}
