/*
 * Builds the tree model behind class generation: a root node with one child per database table,
 * each child paired with a GenClass made from that table. The tree is filled either from a live
 * schema, read over a driver connection, or from an XML settings file written earlier by
 * saveSettings. The constructor hands the tableClass and colFields maps to the root, so the model
 * and the root share them. clearLevel1 runs before each rebuild, and sortNodes runs after it,
 * which refreshes the Swing tree views.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.tree
{
	using System;
	using ArrayList = java.util.ArrayList;
	using Enumeration = java.util.Enumeration;
	using HashMap = java.util.HashMap;
	using Iterator = java.util.Iterator;
	using List = java.util.List;
	using Map = java.util.Map;
	using Properties = java.util.Properties;
	using JdbcColumn = com.valvirel.core.jdbc.metadata.JdbcColumn;
	using JdbcConstraint = com.valvirel.core.jdbc.metadata.JdbcConstraint;
	using JdbcIndex = com.valvirel.core.jdbc.metadata.JdbcIndex;
	using JdbcTable = com.valvirel.core.jdbc.metadata.JdbcTable;
	using SqlDriver = com.valvirel.core.jdbc.sql.SqlDriver;
	using ControlParams = com.valvirel.core.jdbc.sql.diff.ControlParams;
	using GenClass = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass;
	using GenField = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField;
	using FieldMappingWrapper = com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.FieldMappingWrapper;
	using MdClass = com.valvirel.core.jdo.tools.workbench.model.MdClass;
	using MdField = com.valvirel.core.jdo.tools.workbench.model.MdField;
	using MdJdoFile = com.valvirel.core.jdo.tools.workbench.model.MdJdoFile;
	using MdUtils = com.valvirel.core.jdo.tools.workbench.model.MdUtils;
	using XmlUtils = com.valvirel.core.jdo.tools.workbench.model.XmlUtils;
	using DatabaseAdapter = OpenAccess.RT.DatabaseAdapter;
	using Connection = OpenAccess.RT.sql.Connection;
	using Driver = OpenAccess.RT.sql.Driver;
	using ClassHelper = OpenAccess.RT.ClassHelper;
	using Class = OpenAccess.Reflect.Class;
	using ConfigManager = OpenAccess.Config.ConfigManager;
	using ConnectionString = OpenAccess.Config.Sql.ConnectionString;
	using Document = org.jdom.Document;
	using Element = org.jdom.Element;
	using XMLOutputter = org.jdom.output.XMLOutputter;
	
	/// <summary> This contains all other TreeNode classes. Since this is the Top level </summary>
	public partial class TreeGenModel:javax.swing.tree.DefaultTreeModel
	{
		/// <summary>
		/// Maps each JdbcTable to its GenClass. buildClasses also uses it to skip tables it has
		/// already added.
		/// </summary>
		private HashMap tableClass;
		/// <summary>
		/// Shared with the root node like tableClass, and emptied together with it.
		/// </summary>
		private HashMap colFields;

		private TreeLevel1 treeLevel1;
		/// <summary>
		/// language and templateRoot start as empty strings and only feed getTemplateDir.
		/// </summary>
		private System.String language;
		private System.String templateRoot;

		/// <summary>
		/// The true argument makes the Swing model decide leaves through getAllowsChildren. The
		/// root must get its maps and its model before any addTreeNode or sortNodes call, because
		/// both call back into this model.
		/// </summary>
		public TreeGenModel():base(new TreeLevel1(), true)
		{
			tableClass = new HashMap();
			colFields = new HashMap();
			language = "";
			templateRoot = "";

			// getRoot returns the TreeLevel1 passed to the base constructor, so this cast holds.
			treeLevel1 = (TreeLevel1) this.getRoot();
			treeLevel1.setTableClasses(tableClass);
			treeLevel1.setColFields(colFields);
			treeLevel1.setModel(this);
		}

		/// <summary>
		/// Both maps are cleared in place rather than replaced, so the references the root holds
		/// stay valid. The root itself drops its nodes, its class list and its default package
		/// name. Both rebuild paths call this first, so loading twice does not pile up nodes.
		/// </summary>
		private void  clearLevel1()
		{
			tableClass.clear();
			colFields.clear();
			treeLevel1.clearAll();
		}

		public virtual TreeLevel1 getTreeLevel1()
		{
            return treeLevel1;
		}

		/// <summary>
		/// Gets the driver class name from the connection string, loads that class by name and
		/// creates it through its parameterless constructor.
		/// </summary>
		public virtual Driver loadDriver(ConnectionString cs)
		{
            String drivername = ConfigManager.GetBackendDrivername(cs);
            Class ctClass = ClassHelper.forName(drivername);
            Driver driver = (Driver)ctClass.newInstance();
            return driver;
		}

		/// <summary>
		/// Opens a connection from the URL, credentials and property string, then rebuilds the tree
		/// from the live schema. The connection is closed in the finally block even when the build
		/// throws.
		/// </summary>
		public virtual void  buildClasses(System.String url, System.String user, System.String password, System.String props)
		{
			TreeGenModel treeGenModel = this;

            ConnectionString cs = new ConnectionString(url);
            //load the assembly of dbVendor -> loads also the backend
            DatabaseAdapter.LoadAssembly(cs);
            
            // The backend assembly is loaded first because loadDriver resolves the driver type by
            // name from it.
            Driver driver = loadDriver(cs);
            Connection con = treeGenModel.getConnection(driver, url, user, password, props);
            try
            {
                // The backend name from the connection string picks the SQL driver flavour that
                // reads the schema.
                buildClasses(driver, cs.Backend.ToString(), con, null);
            }
            finally
            {
                con.close();
            }
		}
		
		/// <summary>
		/// Clears the tree, reads every table of the schema and adds one child node per table with
		/// a new GenClass. The two keygen tables are skipped. Every insert fires nodesWereInserted,
		/// and a single nodeStructureChanged follows the final sort.
		/// </summary>
		public virtual void  buildClasses(Driver driver, System.String name, Connection con, List jdoFileList)
		{
			TreeGenModel treeGenModel = this;
			treeGenModel.clearLevel1();
			
            SqlDriver sqlDriver = SqlDriver.createSqlDriver(name, driver);
			List tables = treeGenModel.getTables(sqlDriver, con);

			for (Iterator iter = tables.iterator(); iter.hasNext(); )
			{
				JdbcTable jdbcTable = (JdbcTable) iter.next();
				
				// The comparison ignores case, so "JDO_KEYGEN" and "Voa_KeyGen" are skipped too;
				// they get neither a class nor a node.
				if (jdbcTable.name.ToLower().Equals("jdo_keygen"))
					continue;
				if (jdbcTable.name.ToLower().Equals("voa_keygen"))
					continue;
				
				//get and set JDO Class
				if (tableClass.get(jdbcTable) != null)
					continue;

				// The lookup above uses the JdbcTable object as the key, so a table object that
				// appears twice in the list still yields one node. The class goes into the map
				// before its node is created.
				GenClass genClass = new GenClass(jdbcTable, this);
				tableClass.put(jdbcTable, genClass);

                // The node is appended at the end of the root's list; until the sort below, the
                // order is whatever the schema map gave.
                TreeLevel2 treeLevel2 = treeLevel1.addTreeNode(new TreeTable(treeLevel1, jdbcTable), genClass);
			}
			
			// Sorts by action, then by ordinal table name. With equal actions, "ADDRESS" comes
			// before "address" because 'A' (65) is below 'a' (97).
			treeLevel1.sortNodes();
		}
		
		/// <summary>
		/// First collects the classes of every mapping file into one list. It then maps each
		/// class's final table name to the class, and each field's link table name to that field.
		/// Both kinds of key share one map, so a later put with the same name replaces the earlier
		/// entry.
		/// </summary>
		private Map getTableElementMap(List jdoFileList)
		{
			Map map = new HashMap();

			List mdClassList = new ArrayList();
			for (Iterator iter = jdoFileList.iterator(); iter.hasNext(); )
			{
				MdJdoFile mdJdoFile = (MdJdoFile) iter.next();
				mdJdoFile.getAllClasses(mdClassList);
			}
			
			for (Iterator iter = mdClassList.iterator(); iter.hasNext(); )
			{
				MdClass mdClass = (MdClass) iter.next();
				map.put(mdClass.getJdbcTableFinalName(), mdClass);
				for (Iterator iter2 = mdClass.getFieldList().iterator(); iter2.hasNext(); )
				{
					MdField mdField = (MdField) iter2.next();
					JdbcTable link = mdField.getLinkTable();
					if (link != null)
					{
						map.put(link.name, mdField);
					}
				}
			}
			
			return map;
		}



		/// <summary>
		/// user and password are set only when they are non-null. The property string is parsed
		/// into the same Properties object after them.
		/// </summary>
		private Connection getConnection(Driver driver, System.String url, System.String user, System.String password, System.String props)
		{
			//setup connection properties
			Properties conprops = new Properties();
			if (user != null)
				conprops.setProperty("user", user);
			if (password != null)
				conprops.setProperty("password", password);
			MdUtils.parseProperties(props, conprops);
			
			//get connection
            return driver.connect(url, conprops);
		}

		/// <summary>
		/// Keeps only the values of the schema map and drops its keys. The list follows HashMap
		/// order, which is why callers sort afterwards.
		/// </summary>
		private List  getTables(SqlDriver sqlDriver, Connection con)
		{
			ControlParams conPar = new ControlParams();
			HashMap dbSchema = sqlDriver.getDBSchema(con, conPar);
			List list = new ArrayList(dbSchema.values());
			return list;
		}

		/// <summary>Returns the number of constraints defined in the database</summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual int getConstraintCount()
		{
			// Adds up the constraint array lengths of the current child tables; a null array
			// counts as zero. For example, tables with 2, null and 1 constraints give 3.
			int constraintCount = 0;
			
			Enumeration enum_Renamed = treeLevel1.children();
			while (enum_Renamed.hasMoreElements())
			{
				TreeLevel2 treeLevel2 = (TreeLevel2) enum_Renamed.nextElement();
				JdbcTable jdbcTable = treeLevel2.getTreeTable().getJdbcTable();
				if (jdbcTable.constraints != null)
					constraintCount += jdbcTable.constraints.Length;
			}            
			
			return constraintCount;
		}

		public virtual int getTableCount()
		{
			// This is the number of table nodes, so it leaves out the skipped keygen tables.
			int tableCount = treeLevel1.getChildCount();
			return tableCount;
		}

		/// <summary>
		/// For column i, the i-th primary-key field of genClass is preferred, which assumes the key
		/// fields follow column order. Otherwise the field found by column name is used and marked
		/// as primary key. With columns [a, b] and one key field P, a maps to P and b falls back to
		/// the name lookup. Columns with no match add no mapping. A non-null type wraps the target
		/// in a FieldMappingWrapper.
		/// </summary>
		private void  linkfieldsCols(com.valvirel.core.jdbc.metadata.JdbcColumn[] cols, GenClass genClass, GenField field, System.String type)
		{
			for (int i = 0; i < cols.Length; i++)
			{
				var col = cols[i];
				//mapping tables pk are ordered
				var pkFields = genClass.getPkFields();
				GenField mappedPkField = null;
				if (pkFields.size() > i)
				{
					mappedPkField = (GenField) pkFields.get(i);
				}
				
				if (mappedPkField == null)
				{
					mappedPkField = genClass.getField4ColName(col);
					if (mappedPkField != null)
					{
						mappedPkField.setPk(true);
					}
				}
				
				if (mappedPkField != null)
				{
					if (type != null)
					{
						field.addMapping(new FieldMappingWrapper(mappedPkField, type), col);
					}
					else
					{
						field.addMapping(mappedPkField, col);
					}
				}
			}
		}
		
		public virtual System.String getLanguage()
		{
			return language;
		}
        
		public virtual void  setLanguage(System.String value)
		{
			language = value;
		}
        
		public virtual System.String getTemplateRoot()
		{
			return templateRoot;
		}
        
		public virtual void  setTemplateRoot(System.String value)
		{
			templateRoot = value;
		}
        
		/// <summary>
		/// Traced: root "" with language "java" gives "java/"; root "tpl" with language "" gives
		/// "tpl/"; root "tpl" with "cs" gives "tpl/cs/"; root "" with a null language gives "".
		/// </summary>
		public virtual System.String getTemplateDir()
		{
			String result;
			if (templateRoot==null || templateRoot.Length==0)
				result = language!=null ? language + "/" : "";
			else if (language==null || language.Length==0)
				result = templateRoot + "/";
			else
				result = templateRoot + "/" + language + "/";
			return result;
		}
        
                
        /// <summary>
        /// Writes a "classGenerator" root element, which the root node fills with its package
        /// attribute and one entry per table node. The file stream is closed in finally even when
        /// the output fails.
        /// </summary>
        public virtual void  saveSettings(java.io.File file)
		{
            //org.jdom.Document for the generator settings
            Document document = new Document();
            Element root = new Element("classGenerator");
            document.setRootElement(root);

            //save treelevel1
            treeLevel1.saveToElement(root);

            //org.jdom.output.XMLOutputter for the generator settings
            XMLOutputter xmlOut = new XMLOutputter(XmlUtils.XML_FORMAT);
			java.io.FileOutputStream fos = null;
			try
			{
				fos = new java.io.FileOutputStream(file);
				xmlOut.output(document, fos);
			}
			finally
			{
				if (fos != null)
					fos.close();
			}
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
        public virtual void  loadSettings(java.io.File file)
		{
            // Clearing comes first; a document without a root element leaves the tree empty.
            clearLevel1();

			//org.jdom.Document
			Document document = GenUtils.getDocument(file);
			if (document.hasRootElement())
			{
				//load parameters
				Element root = document.getRootElement();
                // At root level only defaultPackageName is restored.
                treeLevel1.loadFromElement(root);
                
                // tableElement keeps each node's XML for the later passes. genClassMap and
                // tableMap resolve references by table name.
                HashMap tableElement = new HashMap();            
                HashMap genClassMap = new HashMap();
                HashMap tableMap = new HashMap();

                // Pass one builds the tables, their columns and indexes, their classes and their
                // nodes. Constraints wait for pass two because they name tables that may come
                // later in the file.
                for (Iterator iter = root.getChildren("table").iterator(); iter.hasNext(); )
                {
                    Element tableElem = (Element)iter.next();
                    
                    //create jdbctable
                    JdbcTable jdbcTable = new JdbcTable();
                    jdbcTable.name = tableElem.getAttributeValue("name");
                    // Columns are built from attributes. Index columns below are matched against
                    // them by name, so unknown names drop out.
                    jdbcTable.cols = getColumnArray(tableElem);
                    
                    //create indexes if any
                    ArrayList tmpIndexes = new ArrayList();
                    for (Iterator iter1 = tableElem.getChildren("index").iterator(); iter1.hasNext(); )
                    {
                        Element indexElem = (Element)iter1.next();
                        JdbcIndex jdbcIndex = new JdbcIndex();
                        jdbcIndex.name = indexElem.getAttributeValue("name");
                        // Only the exact string "true" sets the flag; a missing attribute or
                        // "TRUE" gives false.
                        jdbcIndex.unique = "true".Equals(indexElem.getAttributeValue("unique"));
                        jdbcIndex.clustered = "true".Equals(indexElem.getAttributeValue("clustered"));
                        jdbcIndex.cols = getColumnArray(indexElem, jdbcTable.cols);
                        tmpIndexes.add(jdbcIndex);
                    }
                    jdbcTable.indexes = (JdbcIndex[])tmpIndexes.toArray(new JdbcIndex[tmpIndexes.size()]);                

                    //create the TreeLevel2
                    GenClass genClass = new GenClass(jdbcTable, this);
                    tableClass.put(jdbcTable, genClass);
                    genClassMap.put(jdbcTable.name, genClass);
                    tableMap.put(jdbcTable.name, jdbcTable);
                    TreeLevel2 treeLevel2 = treeLevel1.addTreeNode(new TreeTable(treeLevel1, jdbcTable), genClass);
                    
                    //save table element for second loop
                    tableElement.put(treeLevel2, tableElem);
                }
                
                // Pass two: each constraint's "table" attribute names another table from tableMap,
                // and its columns are matched against that table's columns.
                for (Iterator iter = root.getChildren("table").iterator(); iter.hasNext(); )
                {
                    Element tableElem = (Element)iter.next();
                    String tableName = tableElem.getAttributeValue("name");
                    JdbcTable jdbcTable = (JdbcTable)tableMap.get(tableName);
                    
                    //createconstraints
                    ArrayList tmpConstraints = new ArrayList();
                    for (Iterator iter1 = tableElem.getChildren("constraint").iterator(); iter1.hasNext(); )
                    {
                        Element constraintElem = (Element)iter1.next();
                        JdbcConstraint jdbcConstraint = new JdbcConstraint();
                        jdbcConstraint.name = constraintElem.getAttributeValue("name");
                        String relTable = constraintElem.getAttributeValue("table");
                        jdbcConstraint.src = (JdbcTable)tableMap.get(relTable);
                        jdbcConstraint.srcCols = getColumnArray(constraintElem, jdbcConstraint.src.cols);
                        tmpConstraints.add(jdbcConstraint);
                    }
                    jdbcTable.constraints = (JdbcConstraint[])tmpConstraints.toArray(new JdbcConstraint[tmpConstraints.size()]);                
                }
                
                //load the genClasses and genFields
                for (Iterator iter = tableElement.keySet().iterator(); iter.hasNext(); )
                {
                    TreeLevel2 treeLevel2 = (TreeLevel2)iter.next();
                    Element tableElem = (Element)tableElement.get(treeLevel2);               
                    Element genClassElem = tableElem.getChild("class");
                    if (genClassElem != null)
                    {
                        treeLevel2.setAction(1);
                        treeLevel2.getGenClass().loadSimpleFromElement(genClassElem, genClassMap);
                    } 
                }
                for (Iterator iter = tableElement.keySet().iterator(); iter.hasNext(); )
                {
                    TreeLevel2 treeLevel2 = (TreeLevel2)iter.next();
                    Element tableElem = (Element)tableElement.get(treeLevel2);               
                    Element genClassElem = tableElem.getChild("class");
                    if (genClassElem != null)
                    {
                        GenClass genClass = treeLevel2.getGenClass();
                        genClass.loadRefsFromElement(genClassElem, genClassMap);
                    }
                    else
                    {
                        // A table without a class but with a field element needs a numeric "type"
                        // attribute; otherwise parseInt throws. The owner attribute is looked up
                        // in genClassMap, which is keyed by table name.
                        Element genFieldElem = tableElem.getChild("field");
                        if (genFieldElem != null)
                        {
                            int type = java.lang.Integer.parseInt(tableElem.getAttributeValue("type"));
                            treeLevel2.setAction(type);
                            
                            GenField genField = treeLevel2.getGenField();
                            String genClassName = genFieldElem.getAttributeValue("owner");
                            if (genClassName != null)
                            {
                                GenClass classGenClass = (GenClass)genClassMap.get(genClassName);
                                genField.setGenClass(classGenClass);
                            }
                            genField.loadFromElement(genFieldElem, genClassMap);
                        }
                    }
                }
                
                // The locked flag is set only for exactly "true"; a missing attribute means
                // unlocked.
                for (Iterator iter = tableElement.keySet().iterator(); iter.hasNext(); )
                {
                    TreeLevel2 treeLevel2 = (TreeLevel2)iter.next();
                    Element tableElem = (Element)tableElement.get(treeLevel2);
                    System.String lockedStr = tableElem.getAttributeValue("locked");
                    treeLevel2.setLocked(lockedStr!=null ? lockedStr.Equals("true") : false);
                }
                
                // Sorting comes after all actions are set, so the order reflects the loaded
                // actions.
                treeLevel1.sortNodes();
			}
		}

        /// <summary>
        /// Matches child column names to existing column objects by exact, case-sensitive name,
        /// keeping the element order. Nameless or unmatched entries are dropped. For cols [id,
        /// name] and children "name", "x", "id", the result is [name, id].
        /// </summary>
        private JdbcColumn[] getColumnArray(Element parent, JdbcColumn[] cols)
        {
            ArrayList tmpCols = new ArrayList(cols.Length);
            for (Iterator iter = parent.getChildren("column").iterator(); iter.hasNext(); )
            {
                Element colElem = (Element)iter.next();
                String colName = colElem.getAttributeValue("name");
                if (colName!=null)
                {
                    for (int i=0; i<cols.Length; i++)
                    {
                        JdbcColumn col = cols[i];
                        if (colName.Equals(col.name))
                        {
                            tmpCols.add(col);
                            break;
                        }
                    }
                }
            }
            JdbcColumn[] columns = new JdbcColumn[tmpCols.size()];
            tmpCols.toArray(columns); 
            return columns;
        }
        
        /// <summary>
        /// Builds new columns, and any missing attribute leaves the field's default.
        /// java.lang.Boolean treats "true" in any case as true. A non-numeric jdbcType or length
        /// makes parseInt throw.
        /// </summary>
        private JdbcColumn[] getColumnArray(Element parent)
        {
            ArrayList tmpCols = new ArrayList();
            for (Iterator iter = parent.getChildren("column").iterator(); iter.hasNext(); )
            {
                Element colElem = (Element)iter.next();
                JdbcColumn col = new JdbcColumn();
                col.name = colElem.getAttributeValue("name");
                System.String isPkStr = colElem.getAttributeValue("isPk");
                if (isPkStr!=null)
                {
                    col.pk = new java.lang.Boolean(isPkStr).booleanValue();
                }
                System.String isAutoIncStr = colElem.getAttributeValue("isAutoInc");
                if (isAutoIncStr!=null)
                {
                    col.autoinc = new java.lang.Boolean(isAutoIncStr).booleanValue();
                }
                System.String jdbcTypeStr = colElem.getAttributeValue("jdbcType");
                if (jdbcTypeStr!=null)
                {
                    col.jdbcType = java.lang.Integer.parseInt(jdbcTypeStr);
                }
                col.sqlType = colElem.getAttributeValue("sqlType");
                System.String sizeStr = colElem.getAttributeValue("length");
                if (sizeStr!=null)
                {
                    col.length = java.lang.Integer.parseInt(sizeStr);
                }
                tmpCols.add(col);
            }
            JdbcColumn[] columns = new JdbcColumn[tmpCols.size()];
            tmpCols.toArray(columns); 
            return columns;
        }
	}
}
