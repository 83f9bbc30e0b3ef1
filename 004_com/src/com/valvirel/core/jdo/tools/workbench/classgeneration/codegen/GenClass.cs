/*
 * Turns one database table into a class to be generated, and keeps that class's name, package, doc
 * text, fields, indexes and lock state. The constructor builds one field per table column and
 * copies the table's indexes. Every setter first calls checkLocked and then calls generate(),
 * which only marks the class dirty. getClassCode rebuilds the code later, and putParams feeds the
 * class template with field declarations, imports and an object identity. The same object is a
 * Swing tree node whose children are its fields. It writes mapping metadata with getElement, and
 * saves and reloads its own editor state with saveToElement and the two load methods.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen {
    
    using System;
    using System.Text;
    using com.ms.vjsharp.lang;
    using com.valvirel.core.jdbc.metadata;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
    using com.valvirel.core.jdo.tools.workbench.model;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;
    using OpenAccess.Sdk.Template;
    
    
    public partial class GenClass : GenBase, GenType, javax.swing.tree.TreeNode, java.lang.Comparable {
        
        /// <summary>
        /// Passed unchanged to the class template under the key "jdoGenieVersion".
        /// </summary>
        private static string JDO_VERSION;
        
        /// <summary>
        /// The constructor replaces this list with treeLevel1.getAllClasses(), so it is that shared
        /// list. The package pick list reads every class's package from it.
        /// </summary>
        private java.util.List classes = new java.util.ArrayList();
        
        /// <summary>
        /// A path relative to model.getTemplateDir(). getImports adds "/import" to it to find the
        /// template for one import line.
        /// </summary>
        public string templateDir = "templates/classgen/class";
        
        public string templateDescr = "Building the class.";
        
        private string declareTemplateDir = "templates/classgen/fields/field/declaration/";
        
        private string accessTemplateDir = "templates/classgen/fields/field/access/";
        
        private string declareTemplateDescr = "Building the field declaration.";
        
        private string accessTemplateDescr = "Building the field access methods.";
        
        /// <summary>
        /// The source table. The constructor makes one field per column of it. getRealField4ColName
        /// compares a mapped column's table with it by reference.
        /// </summary>
        private com.valvirel.core.jdbc.metadata.JdbcTable jdbcTable;
        
        /// <summary>
        /// Editable package text. When its text is empty, getPackageName falls back to the default
        /// package of treeLevel1.
        /// </summary>
        private com.valvirel.core.jdo.tools.workbench.model.MdValue packageValue;
        
        private string name;
        
        /// <summary>
        /// Cached generated code. getClassCode fills it, and getCheckSum overwrites it with the
        /// code read from a file.
        /// </summary>
        private string classCode;
        
        private string javaDoc;
        
        /// <summary>
        /// GenField objects in the order set by sortFields. They are also this node's children in
        /// the tree, and every lookup below scans them in this order.
        /// </summary>
        private java.util.List fields = new java.util.ArrayList();
        
        private java.util.List changeListeners = new java.util.ArrayList();
        
        /// <summary>
        /// The table's indexes, copied in the constructor. getElement writes each of them through
        /// addIndex.
        /// </summary>
        private java.util.List indexs = new java.util.ArrayList();
        
        /// <summary>
        /// UI component kept only for this session; it is excluded from serialization.
        /// </summary>
        [System.NonSerialized()]
        private java.awt.Component component;
        
        /// <summary>
        /// Dirty flag. generate() sets it, and getClassCode rebuilds the code whenever it is set or
        /// the cache is null.
        /// </summary>
        private bool doGenerate;
        
        private TreeLevel1 treeLevel1;
        
        private TreeGenModel model;
        
        /// <summary>
        /// Tree node that holds the lock state. While it is null, isLocked reports false and tree
        /// notifications carry a null node.
        /// </summary>
        private TreeLevel2 treeLevel2;
        
        /// <summary>
        /// Hash of the class code. It stays -1 until setCheckSum or a load sets it, and it is saved
        /// as the "check" attribute.
        /// </summary>
        private int checkSum = -1;
        
        /// <summary>
        /// Optimistic-locking mode written by getElement. validateVersion sets it to "changed",
        /// "version" or "timestamp".
        /// </summary>
        private string version = "changed";
        
        /// <summary>
        /// Maps each column to the list of fields that map it. checkSharedCols rebuilds it from
        /// scratch on every call.
        /// </summary>
        private java.util.HashMap sharedCols = new java.util.HashMap();
        
        /// <summary>
        /// Each step relies on the one before it: model and treeLevel1 must be set before setName,
        /// which notifies the model. classes must be set before the pick list is read. treeLevel2
        /// is still null here, so checkLocked in setName never throws.
        /// </summary>
        public GenClass(JdbcTable jdbcTable, TreeGenModel model) {
            packageValue = new PackageValueImpl(this);
            this.jdbcTable = jdbcTable;
            this.model = model;
            treeLevel1 = model.getTreeLevel1();
            classes = treeLevel1.getAllClasses();
            // The class name is the camel-cased table name, passed through Utils.fixClassName by
            // setName.
            setName(Utils.camel(jdbcTable.name));
            {
                int i;
                for (i = 0; (i < jdbcTable.cols.Length); i++) {
                    com.valvirel.core.jdbc.metadata.JdbcColumn col = jdbcTable.cols[i];
                    // The new field is not stored by this loop. sortFields below sorts whatever
                    // the fields list holds once the loop ends.
                    new GenField(this, Utils.camel(col.name), col);
                }
            }
            sortFields();
            // A table with a null index array simply gets no index entries.
            if ((jdbcTable.indexes != null)) {
                int j;
                for (j = 0; (j < jdbcTable.indexes.Length); j++) {
                    com.valvirel.core.jdbc.metadata.JdbcIndex index = jdbcTable.indexes[j];
                    indexs.add(index);
                }
            }
            // The package may be typed freely, not only chosen from the list. Its colours separate
            // an entered value from the grey default.
            packageValue.setOnlyFromPickList(false);
            packageValue.setColor(java.awt.Color.black);
            packageValue.setDefaultColor(java.awt.Color.gray);
            {
                // The pick list is built from a HashSet of the packages used by all classes, so
                // which entry comes first is not fixed. An empty list leaves the text empty, and
                // the default package then applies.
                java.util.List pickList = packageValue.getPickList();
                if ((pickList.size() > 0)) {
                    packageValue.setText((string)pickList.get(0));
                }
            }
        }
        
        /// <summary>
        /// Every mutating public method calls this first, except removeField for weak fields, so a
        /// locked class rejects changes with a RuntimeException.
        /// </summary>
        public virtual void checkLocked() {
            if (isLocked()) {
                throw new java.lang.RuntimeException((("The class \'" + getName()) 
                                + "\' is locked and can not be changed."));
            }
        }
        
        public virtual com.valvirel.core.jdbc.metadata.JdbcTable getJdbcTable() {
            return jdbcTable;
        }
        
        /// <summary>
        /// Only marks the class dirty. The code is rebuilt lazily on the next getClassCode call.
        /// </summary>
        public virtual void generate() {
            doGenerate = true;
        }
        
        /// <summary>
        /// Ordering comes from the fields' own compareTo. The tree is told its structure changed so
        /// the displayed children follow the new order.
        /// </summary>
        public virtual void sortFields() {
            java.util.Collections.sort(fields);
            model.nodeStructureChanged(treeLevel2);
        }
        
        /// <summary>
        /// Rebuilds through generateImpl when the class is dirty or nothing has been cached yet;
        /// otherwise it returns the cached code.
        /// </summary>
        public virtual string getClassCode() {
            if ((doGenerate || (classCode == null))) {
                generateImpl();
            }
            return classCode;
        }
        
        /// <summary>
        /// Fills the parameter map for the class template. A package or doc text that is null or
        /// only whitespace sets its "has" flag to false. For example, the package "  " gives
        /// hasPackage false while classPackage is still "  ".
        /// </summary>
        public virtual void putParams(java.util.Map props, java.awt.Component comp) {
            string tempString1;
            tempString1 = this.getPackageName();
            props.put("hasPackage", new java.lang.Boolean(!((tempString1 == null) 
                                || (StringImpl.length(StringImpl.trim(tempString1)) == 0))));
            props.put("classPackage", tempString1);
            props.put("imports", this.getImports());
            tempString1 = javaDoc;
            props.put("hasJavaDoc", new java.lang.Boolean(!((tempString1 == null) 
                                || (StringImpl.length(StringImpl.trim(tempString1)) == 0))));
            props.put("javaDoc", fixJavaDoc(javaDoc, 1));
            props.put("className", name);
            // Adds the per-field declaration and access lists before the object identity is built,
            // so the identity template is merged with a map that already holds them.
            this.setFieldGenerated(props, comp);
            props.put("jdoGenieVersion", JDO_VERSION);
            bool isApplicationId = this.isApplicationId();
            props.put("isApplicationId", new java.lang.Boolean(isApplicationId));
            // isApplicationId returns true, so this branch runs on every call.
            if (isApplicationId) {
                ObjectIdentity objectIdentity = new ObjectIdentity();
                // The identity class is named after the class plus ".ID", for example "Order.ID".
                // It gets one entry per primary-key field whose type class is not null, in field
                // order.
                objectIdentity.setFullName((name + ".ID"));
                java.util.Iterator fieldIt = fields.iterator();
                while (fieldIt.hasNext()) {
                    GenField field = ((GenField)(fieldIt.next()));
                    if (field.isPk()) {
                        // The cast needs every primary-key field's type to be a GenDefaultType;
                        // any other type throws here.
                        com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenDefaultType gentype = ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenDefaultType)(field.getGenType()));
                        OpenAccess.Reflect.Class theclass = gentype.getTypeClass();
                        if ((theclass != null)) {
                            objectIdentity.addField(theclass, field.getName());
                        }
                    }
                }
                props.put("objectIdentity", objectIdentity.getClassCodeTemplated(model, props));
            }
        }
        
        /// <summary>
        /// Returns true on every call.
        /// </summary>
        private bool isApplicationId() {
            bool isAppId = true;
            return isAppId;
        }
        
        /// <summary>
        /// Each generated field yields a pair: element 0 is its declaration and element 1 its
        /// access code. The two lists stay parallel in field order. Fields not marked for
        /// generation are left out of both.
        /// </summary>
        private void setFieldGenerated(java.util.Map globalParams, java.awt.Component comp) {
            java.util.List allVariableDeclaration = new java.util.ArrayList(fields.size());
            java.util.List allVariableAccess = new java.util.ArrayList(fields.size());
            java.util.Iterator fieldIt = fields.iterator();
            while (fieldIt.hasNext()) {
                GenField field = ((GenField)(fieldIt.next()));
                if (field.isGenerate()) {
                    string[] s = field.getGenerated(comp);
                    allVariableDeclaration.add(s[0]);
                    allVariableAccess.add(s[1]);
                }
            }
            globalParams.put("allVariableDeclaration", allVariableDeclaration);
            globalParams.put("allVariableAccess", allVariableAccess);
        }
        
        /// <summary>
        /// Collects import names from all generated fields and drops blanks, duplicates, names in
        /// this class's own package and names in java.lang. With package "a.b", the names "a.b.Foo"
        /// and "java.lang.String" are dropped, "java.util.Date" is kept, and a name with no dot is
        /// always kept. Each kept name is then rendered through the import template.
        /// </summary>
        private java.util.List getImports() {
            java.util.List imports = new java.util.ArrayList();
            string packageName = getPackageName();
            java.util.Iterator fieldIt = fields.iterator();
            while (fieldIt.hasNext()) {
                GenField field = ((GenField)(fieldIt.next()));
                if (field.isGenerate()) {
                    java.util.List importStrs = field.getImportStr();
                    java.util.Iterator importIt = importStrs.iterator();
                    while (importIt.hasNext()) {
                        string importStr = ((string)(importIt.next()));
                        if ((((importStr == null) 
                                    || (StringImpl.length(StringImpl.trim(importStr)) == 0)) 
                                    || imports.contains(importStr))) {
                            continue;
                        }
                        // Only names that contain a dot can be filtered by package.
                        int index = StringImpl.lastIndexOf(importStr, '.');
                        if ((index >= 0)) {
                            string importPackageName = StringImpl.substring(importStr, 0, index);
                            if ((StringImpl.equals(packageName, importPackageName) || StringImpl.equals("java.lang", importPackageName))) {
                                continue;
                            }
                        }                        
                        imports.add(importStr);
                    }
                }
            }
            java.util.ArrayList importList = new java.util.ArrayList();
            java.util.Iterator impIt;
            // The map is reused for every import; its two keys are overwritten on each pass, so
            // only the current import's values reach the template.
            java.util.Map impMap = new java.util.HashMap();
            impIt = imports.iterator();
            while (impIt.hasNext()) {
                string impt = ((string)(impIt.next()));
                int doitIndex;
                doitIndex = StringImpl.lastIndexOf(impt, ".");
                // className is the part after the last dot, for example "Date" for
                // "java.util.Date".
                impMap.put("className", StringImpl.substring(impt, (doitIndex + 1)));
                impMap.put("fullClassName", impt);
                string impp;
                impp = TemplateUtils.templateMerge(((model.getTemplateDir() + templateDir) 
                                + "/import"), "", impMap);
                // Drops the last character of the merged template output.
                importList.add(StringImpl.substring(impp, 0, (StringImpl.length(impp) - 1)));
            }
            return importList;
        }
        
        /// <summary>
        /// Used when this class is the type of another class's field. A class with no package needs
        /// no import and gives an empty list; otherwise the list holds only its full name.
        /// </summary>
        public virtual java.util.List getImportStr() {
            string packageName = getPackageName();
            if (!MdUtils.isStringNotEmpty(packageName)) {
                return java.util.Collections.EMPTY_LIST;
            }
            return Utils.singletonList(getFullName());
        }
        
        /// <summary>
        /// When this class is a field's type, the field template gets this class's name as
        /// "fieldType".
        /// </summary>
        public virtual void putParams(java.util.Map props) {
            props.put("fieldType", getName());
        }
        
        /// <summary>
        /// A field that refers to this class maps to this class's primary-key fields, whatever
        /// field is passed in.
        /// </summary>
        public virtual java.util.List getMappingFields(GenField genField) {
            return getPkFields();
        }
        
        /// <summary>
        /// The entered package wins. An empty one falls back to the tree's default package, and a
        /// null default becomes "", so the result is never null.
        /// </summary>
        public virtual string getPackageName() {
            string packageString = packageValue.getText();
            if (!MdUtils.isStringNotEmpty(packageString)) {
                packageString = treeLevel1.getDefaultPackageName();
            }
            if ((packageString == null)) {
                packageString = "";
            }
            return packageString;
        }
        
        /// <summary>
        /// Refreshes the shown default text on each call, so a changed default package appears the
        /// next time the value is fetched.
        /// </summary>
        public virtual MdValue getPackageValue() {
            packageValue.setDefText(treeLevel1.getDefaultPackageName());
            return packageValue;
        }
        
        public virtual void setPackageValue(MdValue packageValue) {
            checkLocked();
            this.packageValue = packageValue;
            generate();
        }
        
        public virtual string getName() {
            return name;
        }
        
        public virtual string getDeclareTemplateDir() {
            return declareTemplateDir;
        }
        
        public virtual string getAccessTemplateDir() {
            return accessTemplateDir;
        }
        
        public virtual string getDeclareTemplateDescr() {
            return declareTemplateDescr;
        }
        
        public virtual string getAccessTemplateDescr() {
            return accessTemplateDescr;
        }
        
        private void fireStateChanged() {
            generate();
        }
        
        /// <summary>
        /// The stored name is passed through Utils.fixClassName first. The tree node is updated
        /// before the class is marked dirty.
        /// </summary>
        public virtual void setName(string name) {
            checkLocked();
            this.name = Utils.fixClassName(name);
            model.nodeChanged(treeLevel2);
            fireStateChanged();
        }
        
        public virtual string getJavaDoc() {
            return javaDoc;
        }
        
        public virtual void setJavaDoc(string javaDoc) {
            checkLocked();
            this.javaDoc = javaDoc;
            generate();
        }
        
        public virtual java.util.List getFields() {
            return fields;
        }
        
        /// <summary>
        /// The field is renamed so it is unique before the duplicate check runs. A field already in
        /// the list, by equals, is not added twice. It is then linked back to this class, and the
        /// tree and dirty flag are updated.
        /// </summary>
        public virtual void addField(GenField genField) {
            checkLocked();
            fixFieldName(genField);
            if (((genField == null) 
                        || fields.contains(genField))) {
                return;
            }
            fields.add(genField);
            genField.setGenClass(this);
            model.nodeStructureChanged(treeLevel2);
            fireStateChanged();
        }
        
        /// <summary>
        /// Finds columns that more than one field maps. The first pass rebuilds sharedCols from
        /// every field's mapping and clears each field's shared list. The second pass hides
        /// action-1 fields whose own column is shared. For example, if field A (action 1) and field
        /// B both map column C, sharedCols[C] is [A, B], so A is hidden. If A is a primary key, B's
        /// shared list ends up as [A].
        /// </summary>
        public virtual void checkSharedCols() {
            sharedCols.clear();
            {
                java.util.Iterator it;
                it = fields.iterator();
                while (it.hasNext()) {
                    GenField field = ((GenField)(it.next()));
                    field.getSharedFields().clear();
                    {
                        java.util.Iterator colit;
                        colit = field.getMapping().iterator();
                        while (colit.hasNext()) {
                            FieldColMapper fieldCol = ((FieldColMapper)(colit.next()));
                            com.valvirel.core.jdbc.metadata.JdbcColumn col = fieldCol.getMappedCol();
                            if ((col != null)) {
                                java.util.List fieldList = ((java.util.List)(sharedCols.get(col)));
                                if ((fieldList == null)) {
                                    fieldList = new java.util.ArrayList();
                                    sharedCols.put(col, fieldList);
                                }
                                fieldList.add(field);
                            }
                        }
                    }
                }
            }
            {
                // Every field is first made visible again, so only columns that are still shared
                // keep a field hidden.
                java.util.Iterator it;
                it = fields.iterator();
                while (it.hasNext()) {
                    GenField field = ((GenField)(it.next()));
                    field.setHidden(false);
                    // Only fields with action 1 can be hidden; every other field keeps only the
                    // shared links it was given.
                    if ((field.getAction() != 1)) {
                        continue;
                    }
                    // This pass uses the field's own column, while the first pass used the columns
                    // in each field's mapping.
                    com.valvirel.core.jdbc.metadata.JdbcColumn col = field.getJdbcColumn();
                    if ((col != null)) {
                        java.util.List fieldRefs = ((java.util.List)(sharedCols.get(col)));
                        if ((fieldRefs != null 
                                    && (fieldRefs.size() > 1))) {
                            field.setHidden(true);
                            // A hidden primary-key column field is recorded as shared on every
                            // field mapping that column, including itself, before it is taken out
                            // of its own list below.
                            if (field.isPk()) {
                                java.util.Iterator fieldIt;
                                fieldIt = fieldRefs.iterator();
                                while (fieldIt.hasNext()) {
                                    GenField fieldRef = ((GenField)(fieldIt.next()));
                                    fieldRef.getSharedFields().add(field);
                                }
                            }
                        }
                    }
                    // Only the field's link to itself goes; the links other fields gave it stay,
                    // whatever their order.
                    field.getSharedFields().remove(field);
                }
            }
            generate();
        }
        
        /// <summary>
        /// A field named like the class, ignoring case, gets "1" appended. A name used by another
        /// field, compared with case, becomes the original name plus 2, 3 and so on until it is
        /// free. For example, in class "Order", field "order" becomes "order1". If "order1" is
        /// already taken, the loop tries "order2". A null name is replaced by "field" as the base.
        /// setName is called only when the name actually changed.
        /// </summary>
        public virtual void fixFieldName(GenField genField) {
            string newName = genField.getName();
            if ((newName == null)) {
                newName = "field";
            }
            string orgName = newName;
            if (StringImpl.toLowerCase(newName).Equals(StringImpl.toLowerCase(name))) {
                newName = (newName + "1");
            }
            bool nameUsed = true;
            int i = 2;
            while (nameUsed) {
                nameUsed = false;
                java.util.Iterator it;
                it = fields.iterator();
                while (it.hasNext()) {
                    GenField otherField = ((GenField)(it.next()));
                    if ((StringImpl.equals(newName, otherField.getName()) && !object.ReferenceEquals(otherField, genField))) {
                        nameUsed = true;
                    }
                }
                if (nameUsed) {
                    newName = (orgName + i++);
                }
            }
            if (!StringImpl.equals(newName, orgName)) {
                genField.setName(newName);
            }
        }
        
        /// <summary>
        /// Removes only the first field whose name matches exactly; a null name or a name that
        /// matches nothing does nothing.
        /// </summary>
        public virtual void removeField(string fieldName) {
            checkLocked();
            if ((fieldName == null)) {
                return;
            }
            java.util.Iterator it;
            it = fields.iterator();
            while (it.hasNext()) {
                GenField field = ((GenField)(it.next()));
                if (StringImpl.equals(fieldName, field.getName())) {
                    removeField(field);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Weak fields may be removed even from a locked class. The link back, the tree
        /// notification and the dirty flag change only when the field was really in the list.
        /// </summary>
        public virtual void removeField(GenField genField) {
            if ((genField == null)) {
                return;
            }
            if (!genField.isWeak()) {
                checkLocked();
            }
            if (fields.remove(genField)) {
                genField.setGenClass(null);
                model.nodeStructureChanged(treeLevel2);
                fireStateChanged();
            }
        }
        
        public virtual void setGenField(GenField genField) {
        }
        
        public override string ToString() {
            return name;
        }
        
        public virtual java.awt.Component getComponent() {
            return component;
        }
        
        public virtual void setComponent(java.awt.Component component) {
            this.component = component;
        }
        
        public virtual java.util.List getAllClasses() {
            return classes;
        }
        
        /// <summary>
        /// Does not check the lock, unlike the other tree methods.
        /// </summary>
        public virtual javax.swing.tree.TreeNode getChildAt(int childIndex) {
            return ((javax.swing.tree.TreeNode)(fields.get(childIndex)));
        }
        
        /// <summary>
        /// A locked class shows as a leaf with no children, so its fields are hidden in the tree.
        /// </summary>
        public virtual int getChildCount() {
            return (isLocked() ? 0 : fields.size());
        }
        
        public virtual javax.swing.tree.TreeNode getParent() {
            return treeLevel1;
        }
        
        /// <summary>
        /// While locked, every node is reported as not found.
        /// </summary>
        public virtual int getIndex(javax.swing.tree.TreeNode node) {
            return (isLocked() ? (-1) : fields.indexOf(node));
        }
        
        public virtual bool getAllowsChildren() {
            return !(isLocked() == true ? true : false);
        }
        
        public virtual bool isLeaf() {
            return (isLocked() == true ? true : false);
        }
        
        /// <summary>
        /// A locked class returns null here instead of an empty enumeration.
        /// </summary>
        public virtual java.util.Enumeration children() {
            return (isLocked() ? null : java.util.Collections.enumeration(fields));
        }
        
        public virtual void setTreeLevel2(TreeLevel2 treeLevel2) {
            this.treeLevel2 = treeLevel2;
        }
        
        public virtual TreeLevel2 getTreeLevel2() {
            return treeLevel2;
        }
        
        public virtual TreeGenModel getTreeModel() {
            return model;
        }
        
        /// <summary>
        /// Exact, case-sensitive match on the field name; the first match in field order wins.
        /// </summary>
        public virtual GenField getField4Name(string name) {
            if ((name == null)) {
                return null;
            }
            java.util.Iterator it;
            it = fields.iterator();
            while (it.hasNext()) {
                GenField genFld = ((GenField)(it.next()));
                if (StringImpl.equals(name, genFld.getName())) {
                    return genFld;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Matches by column reference, not by column name.
        /// </summary>
        public virtual GenField getField4Col(com.valvirel.core.jdbc.metadata.JdbcColumn srcCol) {
            if ((srcCol == null)) {
                return null;
            }
            java.util.Iterator it;
            it = fields.iterator();
            while (it.hasNext()) {
                GenField genFld = ((GenField)(it.next()));
                if ((srcCol == genFld.getJdbcColumn())) {
                    return genFld;
                }
            }
            return null;
        }
        
        public virtual GenField getField4ColName(com.valvirel.core.jdbc.metadata.JdbcColumn srcCol) {
            if ((srcCol == null)) {
                return null;
            }
            string name = srcCol.name;
            return getField4ColName(name);
        }
        
        /// <summary>
        /// Matches the column name of each field's own column; fields without a column are skipped.
        /// </summary>
        public virtual GenField getField4ColName(string name) {
            if ((name == null)) {
                return null;
            }
            java.util.Iterator it;
            it = fields.iterator();
            while (it.hasNext()) {
                GenField genFld = ((GenField)(it.next()));
                com.valvirel.core.jdbc.metadata.JdbcColumn col = genFld.getJdbcColumn();
                if (((col != null) 
                            && StringImpl.equals(name, col.name))) {
                    return genFld;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Calls checkSharedCols first, so sharing and hidden state are current. It looks only at
        /// generated fields, in two passes. The first pass matches any mapped column of this table
        /// with the given name. Only when none matches does the second pass match the field's own
        /// column by name. A generated mapping therefore wins over a plain column field.
        /// </summary>
        public virtual GenField getRealField4ColName(string name) {
            if ((name == null)) {
                return null;
            }
            checkSharedCols();
            java.util.Iterator it;
            it = fields.iterator();
            while (it.hasNext()) {
                GenField genFld = ((GenField)(it.next()));
                if (!genFld.isGenerate()) {
                    continue;
                }
                java.util.List mappingCols = genFld.getMapping();
                java.util.Iterator mit;
                mit = mappingCols.iterator();
                while (mit.hasNext()) {
                    FieldColMapper fieldColMapping = ((FieldColMapper)(mit.next()));
                    com.valvirel.core.jdbc.metadata.JdbcColumn mappedCol = fieldColMapping.getMappedCol();
                    if ((((mappedCol != null) 
                                && StringImpl.equals(name, mappedCol.name)) 
                                && (getJdbcTable() == mappedCol.table))) {
                        return genFld;
                    }
                }
            }
            {
                java.util.Iterator cit;
                cit = fields.iterator();
                while (cit.hasNext()) {
                    GenField genFld = ((GenField)(cit.next()));
                    if (!genFld.isGenerate()) {
                        continue;
                    }
                    com.valvirel.core.jdbc.metadata.JdbcColumn col = genFld.getJdbcColumn();
                    if (((col != null) 
                                && StringImpl.equals(name, col.name))) {
                        return genFld;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Primary-key fields in field order; the result is empty when there are none.
        /// </summary>
        public virtual java.util.List getPkFields() {
            java.util.List pkFields = new java.util.ArrayList(2);
            {
                java.util.Iterator fieldIt;
                fieldIt = fields.iterator();
                while (fieldIt.hasNext()) {
                    GenField field = ((GenField)(fieldIt.next()));
                    if (field.isPk()) {
                        pkFields.add(field);
                    }
                }
            }
            return pkFields;
        }
        
        /// <summary>
        /// Builds the class's mapping element. A locked class gives only an empty "class" element.
        /// Only generated fields are written. The key-generator extension is added when at least
        /// one of them is auto-increment. The optimistic-locking extension is always written with
        /// the current version mode, and the version field's column is added when there is one.
        /// Indexes come last.
        /// </summary>
        public virtual org.jdom.Element getElement() {
            if (isLocked()) {
                return new org.jdom.Element("class");
            }
            org.jdom.Element classEle = new org.jdom.Element("class");
            classEle.setAttribute("name", getName());
            createExtElement(classEle, (JDBC_PREFIX + "-do-not-create-table"), "true");
            addTable(classEle, getJdbcTable().name);
            bool hasAutoInc = false;
            java.util.Iterator fieldIt;
            fieldIt = getFields().iterator();
            while (fieldIt.hasNext()) {
                GenField field = ((GenField)(fieldIt.next()));
                if (field.isGenerate()) {
                    classEle.addContent(field.getElement());
                    if (field.isAutoInc()) {
                        hasAutoInc = true;
                    }
                }
            }
            if (hasAutoInc) {
                createExtElement(classEle, (JDBC_PREFIX + "-key-generator"), "AUTOINC");
            }
            org.jdom.Element optELe = createExtElement(classEle, (JDBC_PREFIX 
                            + "-optimistic-locking"), version);
            GenField versionField = getVersionField();
            if ((versionField != null)) {
                addColumn(optELe, versionField.getJdbcColumn());
            }
            {
                java.util.Iterator indexIt;
                indexIt = indexs.iterator();
                while (indexIt.hasNext()) {
                    com.valvirel.core.jdbc.metadata.JdbcIndex index = ((com.valvirel.core.jdbc.metadata.JdbcIndex)(indexIt.next()));
                    addIndex(classEle, index, this);
                }
            }
            return classEle;
        }
        
        /// <summary>
        /// Returns the first field flagged as version; validateVersion keeps at most one flagged
        /// when it is used.
        /// </summary>
        private GenField getVersionField() {
            {
                java.util.Iterator fit;
                fit = fields.iterator();
                while (fit.hasNext()) {
                    GenField f = ((GenField)(fit.next()));
                    if (f.isVersion()) {
                        return f;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Lock state is held by the tree node only; a class without one counts as unlocked.
        /// </summary>
        public virtual bool isLocked() {
            if ((treeLevel2 != null)) {
                return treeLevel2.isLocked();
            }
            return false;
        }
        
        /// <summary>
        /// When a node exists and its state differs, only the node is changed. Otherwise, when
        /// there is no node or the state already matches, the fields are set one by one, and
        /// unlocking marks the class dirty.
        /// </summary>
        public virtual void setLocked(bool islocked) {
            if (((treeLevel2 != null) 
                        && (treeLevel2.isLocked() != islocked))) {
                treeLevel2.setLocked(islocked);
            }
            else {
                java.util.Iterator it;
                it = fields.iterator();
                while (it.hasNext()) {
                    GenField field = ((GenField)(it.next()));
                    field.setLocked(islocked);
                }
                if (!islocked) {
                    generate();
                }
            }
        }
        
        /// <summary>
        /// Saves the entered package text, not the fallback, so a class using the default package
        /// saves no "namespace" attribute. Each field appends its own element under the class
        /// element.
        /// </summary>
        public virtual void saveToElement(org.jdom.Element parent) {
            org.jdom.Element classEle = new org.jdom.Element("class");
            parent.addContent(classEle);
            classEle.setAttribute("name", getName());
            string packageString = packageValue.getText();
            if (MdUtils.isStringNotEmpty(packageString)) {
                classEle.setAttribute("namespace", packageString);
            }
            if (MdUtils.isStringNotEmpty(javaDoc)) {
                classEle.setAttribute("javaDoc", javaDoc);
            }
            classEle.setAttribute("check", StringImpl.valueOf(checkSum));
            {
                java.util.Iterator fieldIt;
                fieldIt = fields.iterator();
                while (fieldIt.hasNext()) {
                    GenField field = ((GenField)(fieldIt.next()));
                    field.saveToElement(classEle);
                }
            }
        }
        
        /// <summary>
        /// Rebuilds reference fields: field elements with no "column" attribute but with a
        /// "reference" whose "type" parses to 2. The referenced class is looked up by the reference
        /// string in tableClass; a missing key gives a null type. The new field is created with
        /// this class and no column. Its action and type are set before it loads the rest of its
        /// state.
        /// </summary>
        public virtual void loadRefsFromElement(org.jdom.Element element, java.util.Map tableClass) {
            java.util.Iterator fieldIt;
            fieldIt = element.getChildren("field").iterator();
            while (fieldIt.hasNext()) {
                org.jdom.Element fieldEle = ((org.jdom.Element)(fieldIt.next()));
                string colStr = fieldEle.getAttributeValue("column");
                if ((colStr == null)) {
                    string refStr = fieldEle.getAttributeValue("reference");
                    if ((refStr != null)) {
                        // "type" must be present and numeric here, or parseInt throws.
                        int type = java.lang.Integer.parseInt(fieldEle.getAttributeValue("type"));
                        if ((type == 2)) {
                            string name = fieldEle.getAttributeValue("name");
                            GenClass refGenClass = ((GenClass)(tableClass.get(refStr)));
                            GenField genField = new GenField(this, name, null);
                            genField.setAction(2);
                            genField.setGenType(refGenClass);
                            genField.loadFromElement(fieldEle, tableClass);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Restores name, package, doc text and checksum. It then lets each field that has a column
        /// load its saved state. setName runs checkLocked, so loading into a locked class throws.
        /// </summary>
        public virtual void loadSimpleFromElement(org.jdom.Element element, java.util.HashMap tableNameClassMap) {
            setName(element.getAttributeValue("name"));
            string packageString = element.getAttributeValue("namespace");
            // "check" must be present and numeric, or parseInt throws.
            checkSum = java.lang.Integer.parseInt(element.getAttributeValue("check"));
            if (MdUtils.isStringNotEmpty(packageString)) {
                packageValue.setText(packageString);
            }
            javaDoc = element.getAttributeValue("javaDoc");
            java.util.Iterator fieldIt;
            fieldIt = element.getChildren("field").iterator();
            while (fieldIt.hasNext()) {
                org.jdom.Element fieldEle = ((org.jdom.Element)(fieldIt.next()));
                string colStr = fieldEle.getAttributeValue("column");
                if ((colStr != null)) {
                    // Each saved column name must match a column of an existing field;
                    // getField4ColName returns null otherwise, and the next line would then throw.
                    GenField field = getField4ColName(colStr);
                    field.loadFromElement(fieldEle, tableNameClassMap);
                }
            }
        }
        
        /// <summary>
        /// True when the code read from the file hashes to the stored checksum.
        /// </summary>
        public virtual bool checkCheckSum(java.io.File javaFile) {
            return (getCheckSum(javaFile) == checkSum);
        }
        
        /// <summary>
        /// Replaces the cached class code with the code read from the file and marks the class
        /// dirty, so the next getClassCode rebuilds it. Returns the string hash, or -1 when no code
        /// was read.
        /// </summary>
        public virtual int getCheckSum(java.io.File javaFile) {
            classCode = getJavaCode(javaFile);
            if ((classCode != null)) {
                generate();
                return StringImpl.hashCode(classCode);
            }
            return -1;
        }
        
        /// <summary>
        /// Maps the package to folders under sourceDir. For example, package "a.b" and class
        /// "Order" give sourceDir/a/b/Order.java. A null directory returns null, and an empty name
        /// or an empty resolved package throws.
        /// </summary>
        public virtual java.io.File getFileForName(java.io.File sourceDir) {
            java.io.File fileName = sourceDir;
            if ((fileName == null)) {
                return null;
            }
            string clsName = getName();
            if (!MdUtils.isStringNotEmpty(clsName)) {
                throw new java.lang.Exception("Class has no name!");
            }
            string pkgName = getPackageName();
            if (!MdUtils.isStringNotEmpty(pkgName)) {
                throw new java.lang.Exception((("Class " 
                                + (clsName + " has no package name!"))));
            }
            pkgName = StringImpl.replace(pkgName, '.', '/');
            return new java.io.File(fileName, (((pkgName + "/") 
                            + (clsName + ".java"))));
        }
        
        /// <summary>
        /// Keeps at most one version field and derives the locking mode from its column type. Type
        /// codes 5 or 4 give "version", and 93, 91 or 92 give "timestamp". Any other type clears
        /// the field's flag and leaves the mode as it was. A field that is not flagged sets the
        /// mode back to "changed".
        /// </summary>
        public virtual void validateVersion(GenField versionField) {
            if ((versionField == null)) {
                return;
            }
            if (versionField.isVersion()) {
                // clear version flag from all teh other fields...
                {
                    java.util.Iterator fit;
                    fit = fields.iterator();
                    while (fit.hasNext()) {
                        GenField f = ((GenField)(fit.next()));
                        if ((f.isVersion() && !object.ReferenceEquals(f, versionField))) {
                            f.setVersionImp(false);
                        }
                    }
                }
            }
            if (!versionField.isVersion()) {
                version = "changed";
            }
            else {
                // A version field must have a column here, or this line throws.
                int jdbcType = versionField.getJdbcColumn().jdbcType;
                if (((jdbcType == 5) 
                            || (jdbcType == 4))) {
                    version = "version";
                }
                else {
                    if (((jdbcType == 93) 
                                || ((jdbcType == 91) 
                                || (jdbcType == 92)))) {
                        version = "timestamp";
                    }
                    else {
                        versionField.setVersionImp(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores the hash of the currently cached class code.
        /// </summary>
        public virtual void setCheckSum() {
            checkSum = StringImpl.hashCode(classCode);
        }
        
        /// <summary>
        /// Package and name joined by a dot, for example "a.b.Order"; with an empty package the
        /// result is just the name.
        /// </summary>
        public virtual string getFullName() {
            StringBuilder packagename = new StringBuilder();
            string pack = getPackageName();
            if (MdUtils.isStringNotEmpty(pack)) {
                packagename.Append(pack);
                packagename.Append('.');
            }
            return packagename.Append(name).ToString();
        }
        
        /// <summary>
        /// Orders classes by package, then by name, using string comparison. For example, ("a.b",
        /// "Z") sorts before ("a.c", "A") because the packages differ. Anything that is not a
        /// GenClass compares as greater, so this method returns 1 for it.
        /// </summary>
        public virtual int compareTo(object o) {
            if ((o is GenClass)) {
                GenClass gen = ((GenClass)(o));
                string packageString = getPackageName();
                string generatedPackageString = gen.getPackageName();
                // getPackageName never returns null, so in practice the package comparison below
                // decides.
                if (((packageString == null) 
                            && (generatedPackageString != null))) {
                    return -1;
                }
                if (((generatedPackageString == null) 
                            && (packageString != null))) {
                    return 1;
                }
                if ((packageString != null)) {
                    int result = StringImpl.compareTo(packageString, generatedPackageString);
                    if ((result != 0)) {
                        return result;
                    }
                }
                string nameString = getName();
                string generatedNameString = gen.getName();
                if (((nameString == null) 
                            && (generatedNameString != null))) {
                    return -1;
                }
                if (((generatedNameString == null) 
                            && (nameString != null))) {
                    return 1;
                }
                if ((nameString != null)) {
                    int result = StringImpl.compareTo(nameString, generatedNameString);
                    return result;
                }
            }
            return 1;
        }
        
        /// <summary>
        /// Interface bridge to getPackageValue, so the default text is refreshed through it too.
        /// </summary>
        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getPackageValue() {
            OpenAccess.Sdk.IDEMetaData.IMdValue tempReturn = getPackageValue();
            return tempReturn;
        }
        
        /// <summary>
        /// The value must be an MdValue, or the cast throws. The change goes through
        /// setPackageValue, so the lock check and dirty flag apply.
        /// </summary>
        public virtual void _setPackageValue(OpenAccess.Sdk.IDEMetaData.IMdValue v) {
            setPackageValue(((MdValue)(v)));
        }
        
        /// <summary>
        /// Writes one index extension. Each index column is resolved to a field through
        /// genClass.getRealField4ColName. Columns with no field, or with a field that belongs to
        /// another class, are skipped. A field that has a reference field is written under that
        /// field's name. The index element is created only for the first resolved column. An index
        /// with no resolved columns therefore writes nothing, not even its unique or clustered
        /// flags.
        /// </summary>
        public virtual void addIndex(org.jdom.Element classEle, com.valvirel.core.jdbc.metadata.JdbcIndex index, GenClass genClass) {
            if ((index == null)) {
                return;
            }
            org.jdom.Element indexEle = null;
            {
                int j;
                for (j = 0; (j < index.cols.Length); j++) {
                    com.valvirel.core.jdbc.metadata.JdbcColumn col = index.cols[j];
                    GenField genField = genClass.getRealField4ColName(col.name);
                    if ((genField == null)) {
                        continue;
                    }
                    if ((genField.getGenClass() != this)) {
                        continue;
                    }
                    string name = genField.getName();
                    if ((genField.getRefField() != null)) {
                        name = genField.getRefField().getName();
                    }
                    if ((indexEle == null)) {
                        indexEle = createExtElement(classEle, (JDBC_PREFIX + "-index"), index.name);
                    }
                    createExtElement(indexEle, "field-name", name);
                }
            }
            if (((indexEle != null) 
                        && index.unique)) {
                createExtElement(indexEle, (JDBC_PREFIX + "-unique"), "true");
            }
            if (((indexEle != null) 
                        && index.clustered)) {
                createExtElement(indexEle, (JDBC_PREFIX + "-clustered"), "true");
            }
        }
        
        /// <summary>
        /// Package value whose pick list is built from the package names in use across all classes.
        /// </summary>
        public class PackageValueImpl : MdValue {
            
            private GenClass genClass;
            
            /// <summary>
            /// Collects each distinct package that is not blank, defaults included because
            /// getPackageName is used. The HashSet means the list has no fixed order.
            /// </summary>
            public override java.util.List getPickList() {
                java.util.HashSet set = new java.util.HashSet();
                java.util.Iterator genClasses;
                genClasses = genClass.classes.iterator();
                while (genClasses.hasNext()) {
                    GenClass genClazz = ((GenClass)(genClasses.next()));
                    string packageString = genClazz.getPackageName();
                    if (((packageString != null) 
                                && (StringImpl.length(StringImpl.trim(packageString)) != 0))) {
                        set.add(packageString);
                    }
                }
                java.util.List pickList = new java.util.ArrayList(set);
                return pickList;
            }
            
            /// <summary>
            /// Never returns null; a missing text is returned as "".
            /// </summary>
            public override string getText() {
                string tempText = base.getText();
                return (tempText == null ? "" : tempText);
            }
            
            public PackageValueImpl(GenClass genClass) {
                this.genClass = genClass;
            }
        }
    }
}
