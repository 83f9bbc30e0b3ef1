using System;
using System.CodeDom.Compiler;
using System.IO;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
using com.valvirel.core.jdo.tools.workbench.model;
using OpenAccess.Sdk.Template;
using Xunit;

namespace Tests.Addin.Workbench
{
    /// <summary>
    /// The class generation of the workbench turns a model of database tables into class
    /// source text through GenClass, GenField and the templates shipped in PCClassGeneration.
    /// </summary>
    public class ClassGenerationTests : IDisposable
    {
        private readonly string root;

        public ClassGenerationTests()
        {
            // The templates are copied to a folder of their own: the type mapping is looked up
            // under the nearest "cs" or "vb" folder of the template path.
            root = Path.Combine(Path.GetTempPath(), "wbgen" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PCClassGeneration"), root);
        }

        public void Dispose()
        {
            TemplateUtils.Reset();
            Directory.Delete(root, true);
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>
        /// A model set up as the reverse engineering sets it up, before it reads a database.
        /// </summary>
        TreeGenModel NewModel(string lang)
        {
            TreeGenModel model = new TreeGenModel();
            model.setLanguage(lang);
            model.setTemplateRoot(root);
            TemplateUtils.Reset();
            TemplateUtils.getExtraMapping(model.getTemplateDir());
            model.getTreeLevel1().setDefaultPackageName("Shop.Model");
            return model;
        }

        static JdbcColumn Column(string name, int jdbcType, string sqlType, int length, bool pk)
        {
            JdbcColumn c = new JdbcColumn();
            c.name = name;
            c.jdbcType = jdbcType;
            c.sqlType = sqlType;
            c.length = length;
            c.pk = pk;
            return c;
        }

        static JdbcTable Table(string name, params JdbcColumn[] cols)
        {
            JdbcTable t = new JdbcTable();
            t.name = name;
            t.cols = cols;
            foreach (JdbcColumn c in cols)
                c.table = t;
            return t;
        }

        static GenClass AddClass(TreeGenModel model, JdbcTable table)
        {
            GenClass genClass = new GenClass(table, model);
            TreeLevel1 level1 = model.getTreeLevel1();
            level1.addTreeNode(new TreeTable(level1, table), genClass).setAction(TreeLevel2.ACTION_CLASS);
            return genClass;
        }

        static CompilerResults CompileInMemory(string code)
        {
            CompilerParameters p = new CompilerParameters();
            p.GenerateInMemory = true;
            p.ReferencedAssemblies.Add("System.dll");
            p.ReferencedAssemblies.Add(typeof(OpenAccess.PersistentAttribute).Assembly.Location);
            return CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(p, code);
        }

        static string Compile(string code)
        {
            CompilerResults r = CompileInMemory(code);
            string errors = "";
            foreach (CompilerError e in r.Errors)
                if (!e.IsWarning)
                    errors += e + "\n";
            return errors;
        }

        [Fact]
        public void TableBecomesAPersistentClassThatCompiles()
        {
            TreeGenModel model = NewModel("cs");
            JdbcTable customer = Table("customer",
                Column("id", 4, "INTEGER", 0, true),
                Column("full_name", 12, "VARCHAR", 50, false));
            GenClass genClass = AddClass(model, customer);

            string code = genClass.getClassCode();

            Assert.Contains("namespace Shop.Model", code);
            Assert.Contains("[OpenAccess.Persistent(ApplicationIdentity = typeof(Customer.ID))]", code);
            Assert.Contains("public class Customer", code);
            Assert.Contains("private int id;", code);
            Assert.Contains("private string fullName;", code);
            Assert.Contains("public string FullName", code);
            Assert.Contains("public class ID", code);
            Assert.Equal("", Compile(code));
        }

        [Fact]
        public void ObjectIdOfThreeKeyColumnsParsesItsOwnText()
        {
            TreeGenModel model = NewModel("cs");
            JdbcTable line = Table("line",
                Column("a", 4, "INTEGER", 0, true),
                Column("b", 4, "INTEGER", 0, true),
                Column("c", 4, "INTEGER", 0, true));
            string code = AddClass(model, line).getClassCode();

            CompilerResults r = CompileInMemory(code);
            Assert.False(r.Errors.HasErrors);
            Type id = r.CompiledAssembly.GetType("Shop.Model.Line+ID");
            // a negative first key and a middle key that is not at the start of the text
            Assert.Equal("-1-22-333", Activator.CreateInstance(id, "-1-22-333").ToString());
        }

        [Fact]
        public void ObjectIdWithAStringKeyStillNullHashesAsEmpty()
        {
            TreeGenModel model = NewModel("cs");
            JdbcTable product = Table("product",
                Column("code", 12, "VARCHAR", 20, true),
                Column("nr", 4, "INTEGER", 0, true));
            string code = AddClass(model, product).getClassCode();

            CompilerResults r = CompileInMemory(code);
            Assert.False(r.Errors.HasErrors);
            Type id = r.CompiledAssembly.GetType("Shop.Model.Product+ID");
            // the default constructor leaves the key null; it equals "-0", so it hashes alike
            Assert.Equal(Activator.CreateInstance(id, "-0").GetHashCode(), Activator.CreateInstance(id).GetHashCode());
        }

        [Fact]
        public void KeyColumnOfTwoFieldsLinksEachToTheOtherWhateverTheirOrder()
        {
            TreeGenModel model = NewModel("cs");
            JdbcTable customer = Table("customer", Column("id", 4, "INTEGER", 0, true));
            GenClass genClass = AddClass(model, customer);
            GenField first = (GenField)genClass.getFields().get(0);
            GenField second = new GenField(genClass, "customerId", customer.cols[0]);

            genClass.checkSharedCols();

            Assert.True(first.isHidden() && second.isHidden());
            Assert.Equal(new object[] { second }, first.getSharedFields().toArray());
            Assert.Equal(new object[] { first }, second.getSharedFields().toArray());
        }

        [Fact]
        public void ForeignKeysBecomeReferencesAndLinkTablesLists()
        {
            TreeGenModel model = NewModel("cs");
            JdbcTable customer = Table("customer", Column("id", 4, "INTEGER", 0, true));
            customer.pk = new JdbcColumn[] { customer.cols[0] };
            JdbcTable product = Table("product", Column("code", 12, "VARCHAR", 20, true));
            product.pk = new JdbcColumn[] { product.cols[0] };
            JdbcTable order = Table("orders",
                Column("nr", 4, "INTEGER", 0, true),
                Column("customer_id", 4, "INTEGER", 0, false));
            JdbcConstraint fk = new JdbcConstraint();
            fk.name = "fk_order_customer";
            fk.src = order;
            fk.srcCols = new JdbcColumn[] { order.cols[1] };
            fk.dest = customer;
            order.constraints = new JdbcConstraint[] { fk };
            JdbcTable favourites = Table("favourites",
                Column("customer_id", 4, "INTEGER", 0, true),
                Column("product_code", 12, "VARCHAR", 20, true));
            JdbcConstraint toCustomer = new JdbcConstraint();
            toCustomer.src = favourites;
            toCustomer.srcCols = new JdbcColumn[] { favourites.cols[0] };
            toCustomer.dest = customer;
            JdbcConstraint toProduct = new JdbcConstraint();
            toProduct.src = favourites;
            toProduct.srcCols = new JdbcColumn[] { favourites.cols[1] };
            toProduct.dest = product;
            favourites.constraints = new JdbcConstraint[] { toCustomer, toProduct };

            GenClass customerClass = new GenClass(customer, model);
            GenClass productClass = new GenClass(product, model);
            GenClass orderClass = new GenClass(order, model);
            GenClass favouritesClass = new GenClass(favourites, model);
            TreeLevel1 level1 = model.getTreeLevel1();
            level1.addTreeNode(new TreeTable(level1, customer), customerClass);
            level1.addTreeNode(new TreeTable(level1, product), productClass);
            level1.addTreeNode(new TreeTable(level1, order), orderClass);
            TreeLevel2 link = level1.addTreeNode(new TreeTable(level1, favourites), favouritesClass);
            level1.getTableClasses().put(customer, customerClass);
            level1.getTableClasses().put(product, productClass);
            level1.getTableClasses().put(order, orderClass);
            level1.getTableClasses().put(favourites, favouritesClass);

            model.mapClasses();

            Assert.Equal(TreeLevel2.ACTION_LINK, link.getAction());
            Assert.Equal(3, level1.getGenClasses().size());
            string orderCode = orderClass.getClassCode();
            Assert.Contains("private Customer customer;", orderCode);
            // the foreign key column is mapped by the reference, not by a field of its own
            Assert.DoesNotContain("customerId", orderCode);
            string customerCode = customerClass.getClassCode();
            Assert.Contains("[OpenAccess.ItemType(typeof(Product))]", customerCode);
        }

        [Fact]
        public void TemplateRulesIfForeachAndMissingValues()
        {
            string dir = Path.Combine(root, "rules");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "t.vm"),
                "#if($show)\nshown $name\n#end\n#if($hide)\nhidden\n#end\n" +
                "#foreach($x in $list)\n$x#if($ISNOTLAST),#end\n#end\n");
            java.util.Map data = new java.util.HashMap();
            data.put("show", new java.lang.Boolean(true));
            data.put("hide", new java.lang.Boolean(false));
            data.put("name", "n");
            java.util.List list = new java.util.ArrayList();
            list.add("a");
            list.add("b");
            data.put("list", list);
            TemplateUtils.Reset();

            // Every line ends in CR LF, a directive line too (unless inside a false #if); the
            // #foreach line's own break is part of the repeated body.
            Assert.Equal("\r\nshown n\r\n\r\n\r\n\r\na,\r\n\r\nb\r\n\r\n", TemplateUtils.templateMerge(dir, "rules", data));

            data.remove("name");
            Exception e = Assert.ThrowsAny<Exception>(() => TemplateUtils.templateMerge(dir, "rules", data));
            Assert.Contains("no value found for: name", e.Message);
            Exception none = Assert.ThrowsAny<Exception>(() => TemplateUtils.templateMerge(root, "nothing here", data));
            Assert.Contains("No '.vm' files found", none.Message);
        }

        /// <summary>
        /// A mapping document is upgraded as the workbench reads it (MdJdoFile.upgrade):
        /// extensions of the older vendor name get the current one, those of another vendor stay.
        /// </summary>
        [Fact]
        public void UpgradeGivesOlderExtensionsTheCurrentVendorName()
        {
            org.jdom.Element cls = new org.jdom.Element("class");
            foreach (string vendor in new[] { "jdogenie", "other" })
            {
                org.jdom.Element ext = new org.jdom.Element("extension");
                ext.setAttribute("vendor-name", vendor);
                ext.setAttribute("key", "db-table-name");
                cls.addContent(ext);
            }
            MdJdoFile.upgrade(new org.jdom.Document(cls));
            java.util.List exts = cls.getChildren("extension");
            Assert.Equal("valvirel", ((org.jdom.Element)exts.get(0)).getAttributeValue("vendor-name"));
            Assert.Equal("other", ((org.jdom.Element)exts.get(1)).getAttributeValue("vendor-name"));
        }

        /// <summary>
        /// A query in the metadata given a candidate class the project does not have keeps its
        /// class, as a query not yet in the metadata does.
        /// </summary>
        [Fact]
        public void QueryGivenAnUnknownCandidateClassStaysInItsClass()
        {
            MdProject project = new MdProject(null, null);
            MdClass order = new MdClass(project, null, "Order");
            project.getAllClasses().add(order);
            MdQuery query = new MdQuery(project, order, new MdElement("query"));
            order.addMdQuery(query);

            query.setCandidateClass("Missing");

            Assert.Equal("Order", query.getCandidateClassStr());
            Assert.True(query.isInMetaData());
            Assert.Same(order.getElement(), query.getElement().getParentElement());
        }
    }
}
