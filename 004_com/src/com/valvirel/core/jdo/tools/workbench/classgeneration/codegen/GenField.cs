/*
 * Models one field of a class being generated in a workbench tree: its name, type, mapping action,
 * primary-key and version flags, an optional JDBC column, and an optional partner field on the
 * inverse side of a relation. Most setters call checkLocked and then generate(), which marks the
 * field dirty and asks the owning GenClass to regenerate; getGenerated merges templates filled by
 * putParams into declaration, accessor and import text. getMapping builds FieldColMapper rows from
 * the shared fieldColMap, and both the XML export in getElement and the save/load methods use
 * those rows. Fields are also leaf tree nodes, ordered by compareTo so that key fields come first.
 */
using System;
using System.Text;

using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type;

using com.valvirel.core.jdbc.metadata;

using org.jdom;

using OpenAccess.Sdk.Template;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen {
	
	
	public partial class GenField : GenBase, javax.swing.tree.TreeNode, java.lang.Comparable, GenMapper {
		/// <summary>
		/// The action codes decide how the field maps to the database; the methods below test them
		/// as literal numbers (action == 2 is a reference, 4 a link table, and so on), so these
		/// constants are the key to reading those tests.
		/// </summary>
		public const int ACTION_IGNORE = 0;
		public const int ACTION_SIMPLE = 1;
		public const int ACTION_REFERENCE = 2;
		public const int ACTION_ONE_TO_MANY = 3;
		public const int ACTION_LINK_TABLE = 4;
		public const int ACTION_MAP = 6;
		/// <summary>
		/// All GenClass objects, taken from the owning class or tree level; loadMappings searches
		/// it by class name and setDefaultCol walks it for primary-key fields.
		/// </summary>
		private java.util.List classes;
		/// <summary>
		/// Read only by putParams, which turns each entry into a setter call on the referenced
		/// object; this file exposes the list but never adds to it.
		/// </summary>
		private java.util.List sharedFields;
		/// <summary>
		/// Maps a GenMapper (a type, a field, or a FieldMappingWrapper) to a column short name;
		/// filled by getMapping, addMapping and loadMappings, and the same map is handed to every
		/// FieldColMapper that getMapping builds.
		/// </summary>
		private java.util.HashMap fieldColMap;
		private javax.swing.tree.TreeNode parent;
		private GenClass genClass;
		private String name;
		private String javaDoc1;
		private String javaDoc2;
		private String javaDoc3;
		private String javaDoc4;
		private String javaDoc5;
		private JdbcColumn jdbcColumn;
		private JdbcTable jdbcTable;
		private GenType genType;
		/// <summary>
		/// getFieldCode reads index 2 first, then 0 and 1, matching the declaration, accessors,
		/// imports order that getGenerated returns.
		/// </summary>
		private String[] fieldCode;
		/// <summary>
		/// The UI component is not serialized; copyField4Pk hands the same component to the
		/// split-off copy.
		/// </summary>
		[NonSerialized]
		private java.awt.Component component;
		/// <summary>
		/// Dirty flag set by generate(); getFieldCode rebuilds fieldCode while it is set.
		/// </summary>
		private bool doGenerate;
		/// <summary>
		/// Marks the field as the generated inverse side of a one-to-many or many-to-many pair;
		/// such fields are skipped when saving and are removed from their class when the owner
		/// replaces its partner in setRefField.
		/// </summary>
		private bool ag;
		private bool pk;
		private bool version;
		/// <summary>
		/// The other side of an inverse pair; the owner and the generated field point at each
		/// other.
		/// </summary>
		private GenField refField;
		private int action;
		/// <summary>
		/// Set only by the tree-level constructor; setLocked pushes the lock state to it.
		/// </summary>
		private TreeLevel2 treeLevel2;
		private bool hidden;
		/// <summary>
		/// A value of "vb" makes setName prefix every name with an underscore.
		/// </summary>
		private String language;
		private bool autoInc;
		/// <summary>
		/// Builds a field attached to a class. language is read before setName so the prefix
		/// applies, and setName runs while genClass is still null, so the class-side name fix and
		/// tree notification are skipped until setGenClass attaches the field. pk and autoInc are
		/// copied from the column, if there is one.
		/// </summary>
		public GenField(GenClass genClass, String name, JdbcColumn jdbcColumn) {
			this.classes = new java.util.ArrayList();
			this.sharedFields = new java.util.ArrayList();
			this.fieldColMap = new java.util.HashMap();
			this.action = 1;
			if (genClass.getTreeModel() != null) {
				this.language = genClass.getTreeModel().getLanguage();
			}
			this.setName(name);
			this.setGenClass(genClass);
			this.jdbcColumn = jdbcColumn;
			if (jdbcColumn != null) {
				this.pk = jdbcColumn.pk;
				this.autoInc = jdbcColumn.autoinc;
			}
			// The pick list is built from this field, so it must come after the column is set;
			// get(0) needs the list to have at least one entry.
			this.genType = (GenType)GenTypeValueEditor.getPickList(this).get(0);
			genClass.addField(this);
			this.generate();
		}
		/// <summary>
		/// Builds a field under a tree level without any class. parent, classes and jdbcTable come
		/// from the tree level; getMapping and getColByName prefer this jdbcTable over a class's
		/// table.
		/// </summary>
		public GenField(TreeLevel2 treeLevel2, String name) {
			this.classes = new java.util.ArrayList();
			this.sharedFields = new java.util.ArrayList();
			this.fieldColMap = new java.util.HashMap();
			this.action = 1;
			if (treeLevel2.getTreeModel() != null) {
				this.language = treeLevel2.getTreeModel().getLanguage();
			}
			this.treeLevel2 = treeLevel2;
			this.parent = treeLevel2.getParent();
			this.classes = treeLevel2.getGenClass().getAllClasses();
			this.jdbcTable = treeLevel2.getTreeTable().getJdbcTable();
			this.setName(name);
			this.generate();
		}
		virtual public GenClass getGenClass() {
			return this.genClass;
		}
		/// <summary>
		/// Moves the field between classes. The new class is lock-checked first, and assigning the
		/// same class does nothing. Leaving a class also clears refField, which removes a generated
		/// inverse field from its own class. Attaching rebinds parent and classes, adds the field,
		/// and notifies the tree model.
		/// </summary>
		virtual public void setGenClass(GenClass genClass) {
			if (genClass != null) {
				genClass.checkLocked();
			}
			if (this.genClass != genClass) {
				if (this.genClass != null) {
					this.genClass.removeField(this);
					if (this.refField != null) {
						this.setRefField(null);
					}
				}
				this.genClass = genClass;
				if (this.genClass != null) {
					this.parent = genClass.getTreeLevel2();
					this.classes = genClass.getAllClasses();
					this.genClass.addField(this);
					genClass.getTreeModel().nodeChanged(this);
				}
			}
		}
		virtual public String getName() {
			return this.name;
		}
		virtual public void checkLocked() {
			if (this.genClass != null) {
				this.genClass.checkLocked();
			}
		}
		/// <summary>
		/// The name is normalized by Utils.fixFieldName and then, for "vb", prefixed, so "order"
		/// becomes "_order" if the normalizer leaves it unchanged. The owning class may then adjust
		/// the name further before regeneration and tree notification.
		/// </summary>
		virtual public void setName(String name) {
			this.checkLocked();
			this.name = Utils.fixFieldName(name);
			if (this.language != null && this.language.Equals("vb")) {
				this.name = "_" + this.name;
			}
			if (this.genClass != null) {
				this.genClass.fixFieldName(this);
			}
			this.generate();
			if (this.genClass != null) {
				this.genClass.getTreeModel().nodeChanged(this);
			}
		}
		/// <summary>
		/// Returns -1 when the field has no column.
		/// </summary>
		virtual public java.lang.Integer getJdbcType() {
			return new java.lang.Integer(this.jdbcColumn != null ? this.jdbcColumn.jdbcType : -1);
		}
		virtual public GenType getGenType() {
			return this.genType;
		}
		/// <summary>
		/// Binds the type back to this field. A reference to a class renames the field after that
		/// class, and a simple field with a column is renamed to the camel-cased column name.
		/// refField is cleared in every case, so any generated inverse field built for the old type
		/// is dropped.
		/// </summary>
		virtual public void setGenType(GenType genType) {
			this.genType = genType;
			if (genType != null) {
				genType.setGenField(this);
				if (this.action == 2 && genType is GenClass) {
					this.setName(genType.getName());
				}
				else if (this.action == 1 && this.jdbcColumn != null) {
					this.setName(Utils.camel(this.jdbcColumn.name));
				}
			}
			this.setRefField(null);
			this.generate();
		}
		virtual public bool isWeak() {
			return this.ag;
		}
		virtual public int getAction() {
			return this.action;
		}
		/// <summary>
		/// Acts only when the action changes. A field without a column is removed from its class
		/// when set to ignore or simple. A primary-key field moved off simple is split by
		/// copyField4Pk, and the class is re-sorted because compareTo orders fields by action.
		/// </summary>
		virtual public void setAction(int action) {
			if (this.action != action) {
				this.action = action;
				if (this.ag && action == 0) {
					this.refField.setRefField(null);
				}
				// Both ACTION_IGNORE and ACTION_SIMPLE satisfy this test.
				if (action <= 1 && this.jdbcColumn == null) {
					this.genClass.removeField(this);
				}
				this.copyField4Pk(false);
				if (this.genClass != null) {
					this.genClass.sortFields();
				}
			}
		}
		/// <summary>
		/// A pk flag on a non-simple field is kept internally but never reported.
		/// </summary>
		virtual public bool isPk() {
			return this.pk && this.action == 1;
		}
		/// <summary>
		/// Primary key and version are exclusive: setting pk clears version. setVersion(false)
		/// never calls back into setPk, so this does not recurse.
		/// </summary>
		virtual public void setPk(bool pk) {
			this.pk = pk;
			this.copyField4Pk(true);
			if (pk) {
				this.setVersion(false);
			}
			if (this.genClass != null) {
				this.genClass.sortFields();
			}
			this.generate();
		}
		virtual public bool isVersion() {
			return this.version;
		}
		/// <summary>
		/// Requests are forced to false unless the column type passes canSetVersion. Turning
		/// version on clears pk, after which the class validates the change and re-sorts.
		/// </summary>
		virtual public void setVersion(bool version) {
			version = version && this.canSetVersion();
			this.setVersionImp(version);
			if (version) {
				this.setPk(false);
			}
			if (this.genClass != null) {
				this.genClass.validateVersion(this);
				this.genClass.sortFields();
			}
		}
		/// <summary>
		/// Sets the flag and regenerates, but skips the type check, the pk exclusion and class
		/// validation that setVersion performs.
		/// </summary>
		virtual public void setVersionImp(bool version) {
			this.version = version;
			this.generate();
		}
		/// <summary>
		/// Without a column the type stays -1, so only columns with one of the five listed JDBC
		/// type codes qualify.
		/// </summary>
		virtual public bool canSetVersion() {
			int type = -1;
			if (this.jdbcColumn != null) {
				type = this.jdbcColumn.jdbcType;
			}
			return type == 4 || type == 5 || type == 93 || type == 91 || type == 92;
		}
		/// <summary>
		/// Allowed only for a reference field whose type is an unlocked class.
		/// </summary>
		virtual public bool canCreateO2M() {
			return this.action == 2 && this.genClass != null && this.genType != null && this.genType is GenClass && !((GenClass)this.genType).isLocked();
		}
		/// <summary>
		/// True when the partner lives in the referenced class, i.e. the pair was built by
		/// setCreateOne2Many.
		/// </summary>
		virtual public bool isCreateOne2Many() {
			return this.action == 2 && this.refField != null && (object)this.refField.genClass == (object)this.genType;
		}
		/// <summary>
		/// Creates the inverse field in the referenced class, named after this class and typed as a
		/// list of it. For example, a reference from Order to Customer adds a list-of-Order field
		/// to Customer. Turning the option off, or being refused by canCreateO2M, drops the
		/// partner.
		/// </summary>
		virtual public void setCreateOne2Many(bool createOne2Many) {
			createOne2Many = createOne2Many && this.canCreateO2M();
			if (createOne2Many) {
				this.refField = new GenField((GenClass)this.genType, this.genClass.getName(), null);
				this.refField.setAction(3);
				this.refField.setGenType(new GenListType(this.refField, this.genClass));
				// The back link is assigned only after setGenType, because setGenType resets
				// refField to null.
				this.refField.refField = this;
				this.refField.ag = true;
			}
			else {
				this.setRefField(null);
			}
			this.generate();
		}
		/// <summary>
		/// Allowed only for a link-table field whose list element is an unlocked class.
		/// </summary>
		virtual public bool canCreateM2M() {
			GenClass elementClass = null;
			if (this.genType is GenListType) {
				GenListType listType = (GenListType)this.genType;
				if (listType.getGenType() is GenClass) {
					elementClass = (GenClass)listType.getGenType();
				}
			}
			return this.action == 4 && this.genClass != null && this.genType != null && elementClass != null && !elementClass.isLocked();
		}
		virtual public bool isCreateMany2Many() {
			bool isClassList = this.action == 4 && this.genType != null && this.genType is GenListType && ((GenListType)this.genType).getGenType() is GenClass;
			return isClassList && this.refField != null && (object)this.refField.genClass == (object)((GenListType)this.genType).getGenType();
		}
		/// <summary>
		/// Same construction as setCreateOne2Many, except that both sides use ACTION_LINK_TABLE.
		/// </summary>
		virtual public void setCreateMany2Many(bool createMany2Many) {
			// Switching off on the generated side forwards to the owning side, which then drops
			// the pair.
			if (!createMany2Many && this.ag) {
				this.refField.setCreateMany2Many(createMany2Many);
			}
			else {
				createMany2Many = createMany2Many && this.canCreateM2M();
				if (createMany2Many) {
					this.refField = new GenField((GenClass)((GenListType)this.genType).getGenType(), this.genClass.getName(), null);
					this.refField.setAction(4);
					this.refField.setGenType(new GenListType(this.refField, this.genClass));
					this.refField.refField = this;
					this.refField.ag = true;
				}
				else {
					this.setRefField(null);
				}
				this.generate();
			}
		}
		/// <summary>
		/// Runs only for a pk field whose action is not simple, and splits it into two fields so
		/// that the key stays a simple field. With thisPK false (from setAction), this field
		/// becomes name+"2" without pk and a new simple copy keeps the old name and pk. With thisPK
		/// true (from setPk), this field keeps its name and pk and the copy becomes name+"2"
		/// without pk. For example, "id" switched to a reference becomes "id2", and a new simple
		/// "id" holds the key.
		/// </summary>
		private void copyField4Pk(bool thisPK) {
			if (this.pk && this.action != 1) {
				String origName = this.name;
				String newName = this.name + "2";
				this.name = !thisPK ? newName : origName;
				// The constructor adds the copy to the class as a simple field on the same column;
				// the pk flags are overwritten just below.
				GenField copy = new GenField(this.genClass, !thisPK ? origName : newName, this.jdbcColumn);
				copy.component = this.component;
				copy.javaDoc1 = this.javaDoc1;
				copy.javaDoc2 = this.javaDoc2;
				copy.javaDoc3 = this.javaDoc3;
				copy.javaDoc4 = this.javaDoc4;
				copy.javaDoc5 = this.javaDoc5;
				if (thisPK) {
					this.pk = true;
					copy.pk = false;
				}
				else {
					this.pk = false;
					copy.pk = true;
				}
				this.genClass.sortFields();
			}
		}
		/// <summary>
		/// Returns an empty list when there is no type. Otherwise it builds a new list with one
		/// FieldColMapper per mapping field of the type, all sharing fieldColMap. The table falls
		/// back to the class's table.
		/// </summary>
		virtual public java.util.List getMapping() {
			if (this.genType == null) {
				return java.util.Collections.EMPTY_LIST;
			}
			java.util.List mappingFields = this.genType.getMappingFields(this);
			// The field's own column is recorded under its type, so a mapper for that type
			// resolves to it.
			if (this.jdbcColumn != null) {
				this.fieldColMap.put(this.genType, this.jdbcColumn.getShortName());
			}
			java.util.ArrayList mappings = new java.util.ArrayList(mappingFields.size());
			JdbcTable table = this.jdbcTable;
			if (table == null && this.genClass != null) {
				table = this.genClass.getJdbcTable();
			}
			java.util.Iterator it = mappingFields.iterator();
			while (it.hasNext()) {
				GenMapper mapper = (GenMapper)it.next();
				mappings.add(new FieldColMapper(this, table, this.fieldColMap, mapper));
			}
			return mappings;
		}
		virtual public java.util.List getImportStr() {
			if (this.genType != null) {
				return this.genType.getImportStr();
			}
			return java.util.Collections.EMPTY_LIST;
		}
		/// <summary>
		/// A nameless or typeless field yields three empty strings. Otherwise the declaration and
		/// accessor templates are read from the tree model's template directory plus the type's
		/// subdirectory and merged with the params from putParams; this needs a genClass with a
		/// tree model.
		/// </summary>
		virtual public String[] getGenerated(java.awt.Component comp) {
			if (this.name == null || this.name.Trim().Length == 0 || this.genType == null) {
				return new String[]{"", "", ""};
			}
			java.util.Map props = new java.util.HashMap();
			this.putParams(props);
			String declaration = TemplateUtils.templateMerge(this.genClass.getTreeModel().getTemplateDir() + this.genType.getDeclareTemplateDir(), this.genType.getDeclareTemplateDescr(), props);
			String accessors = TemplateUtils.templateMerge(this.genClass.getTreeModel().getTemplateDir() + this.genType.getAccessTemplateDir(), this.genType.getAccessTemplateDescr(), props);
			return new String[]{declaration, accessors, this.getGeneratedImports(comp)};
		}
		/// <summary>
		/// Only marks the field dirty and asks the class to regenerate; the code itself is built
		/// lazily in getFieldCode.
		/// </summary>
		virtual public void generate() {
			this.doGenerate = true;
			if (this.genClass != null) {
				this.genClass.generate();
			}
		}
		/// <summary>
		/// Keeps every import except those whose package equals the class's package or java.lang.
		/// For example, in package "a.b", "a.b.Foo" and "java.lang.String" are dropped and
		/// "java.util.List" is kept.
		/// </summary>
		private String getGeneratedImports(java.awt.Component comp) {
			if (this.name == null || this.name.Trim().Length == 0 || this.genType == null) {
				return "";
			}
			String packageName = this.getGenClass() != null ? this.getGenClass().getPackageName() : "...";
			java.util.ArrayList imports = new java.util.ArrayList();
			java.util.Iterator it = this.getImportStr().iterator();
			while (it.hasNext()) {
				String impStr = (String)it.next();
				if (impStr == null) {
					continue;
				}
				// Entries without a dot have no package and are always kept.
				int lastInd = impStr.LastIndexOf('.');
				if (lastInd >= 0) {
					String parentPackage = impStr.Substring(0, lastInd);
					if (packageName.Equals(parentPackage) || "java.lang".Equals(parentPackage)) {
						continue;
					}
				}
				imports.add(impStr);
			}
			java.util.Map props = new java.util.HashMap();
			props.put("imports", imports);
			return TemplateUtils.templateMerge(this.genClass.getTreeModel().getTemplateDir() + "templates", "", props);
		}
		/// <summary>
		/// Version fields return fixed text and never generate code. Other fields regenerate when
		/// dirty or never built, and return an empty string if nothing results.
		/// </summary>
		virtual public String getFieldCode() {
			if (this.version) {
				return "Version fields are used in optimistic transactions.";
			}
			if (this.fieldCode == null || this.doGenerate) {
				this.generateImpl();
			}
			if (this.fieldCode == null) {
				return "";
			}
			StringBuilder sbuf = new StringBuilder();
			sbuf.Append(this.fieldCode[2]);
			sbuf.Append("\n// ...").Append(this.fieldCode[0]);
			sbuf.Append("\n// ...").Append(this.fieldCode[1]).Append("\n// ...");
			return sbuf.ToString();
		}
		/// <summary>
		/// Each javadoc flag is true only for non-blank text.
		/// </summary>
		virtual public void putParams(java.util.Map props) {
			props.put("hasJavaDoc1", new java.lang.Boolean(this.javaDoc1 != null && this.javaDoc1.Trim().Length != 0));
			props.put("javaDoc1", this.fixJavaDoc(this.javaDoc1, 5));
			props.put("hasJavaDoc2", new java.lang.Boolean(this.javaDoc2 != null && this.javaDoc2.Trim().Length != 0));
			props.put("javaDoc2", this.fixJavaDoc(this.javaDoc2, 5));
			props.put("hasJavaDoc3", new java.lang.Boolean(this.javaDoc3 != null && this.javaDoc3.Trim().Length != 0));
			props.put("javaDoc3", this.fixJavaDoc(this.javaDoc3, 5));
			props.put("hasJavaDoc4", new java.lang.Boolean(this.javaDoc4 != null && this.javaDoc4.Trim().Length != 0));
			props.put("javaDoc4", this.fixJavaDoc(this.javaDoc4, 5));
			props.put("hasJavaDoc5", new java.lang.Boolean(this.javaDoc5 != null && this.javaDoc5.Trim().Length != 0));
			props.put("javaDoc5", this.fixJavaDoc(this.javaDoc5, 5));
			// These defaults are set before the type's own params, so the type can override them;
			// the field's name, key and inverse entries are put afterwards and override the type.
			props.put("fieldType", "Object");
			props.put("isArrayType", new java.lang.Boolean(false));
			this.genType.putParams(props);
			props.put("fieldName", this.name);
			props.put("isPk", new java.lang.Boolean(this.isPk()));
			props.put("isAutoInc", new java.lang.Boolean(this.isAutoInc()));
			// isInverse requires a partner that is attached to a class; inverse is then written as
			// "Class.field".
			bool hasRefField = this.refField != null && this.refField.genClass != null;
			props.put("isInverse", new java.lang.Boolean(hasRefField));
			if (hasRefField) {
				props.put("inverse", this.refField.genClass.getName() + "." + this.refField.name);
			}
			props.put("fieldNameCaps", getFirstCap(this.name, this.action > 2));
			// Applies only to an owning reference to a class. Each shared field with a column that
			// the referenced class also maps yields a call of the form
			// set<shared>(thisField.get<referenced>()); where the capitalized names come from
			// getFirstCap. Shared fields without such a match are skipped.
			if (!this.ag && this.action == 2 && this.genType is GenClass && this.sharedFields.size() > 0) {
				java.util.ArrayList calls = new java.util.ArrayList(this.sharedFields.size());
				java.util.Iterator it = this.sharedFields.iterator();
				while (it.hasNext()) {
					GenField sharedField = (GenField)it.next();
					JdbcColumn col = sharedField.getJdbcColumn();
					if (col == null) {
						continue;
					}
					GenClass refClass = (GenClass)this.genType;
					if (refClass == null) {
						continue;
					}
					GenField refClassField = refClass.getField4ColName(col);
					if (refClassField == null) {
						continue;
					}
					StringBuilder call = new StringBuilder();
					call.Append("set").Append(getFirstCap(sharedField.getName(), sharedField.action > 2));
					call.Append("(").Append(this.getName()).Append('.');
					call.Append("get").Append(getFirstCap(refClassField.getName(), refClassField.action > 2)).Append("());");
					calls.add(call.ToString());
				}
				// Set even when every shared field was skipped, in which case the call list is
				// empty.
				props.put("hasSharedField", new java.lang.Boolean(true));
				props.put("sharedFields", calls);
			}
		}
		public override String ToString() {
			return this.name;
		}
		virtual public java.awt.Component getComponent() {
			return this.component;
		}
		virtual public void setComponent(java.awt.Component component) {
			this.component = component;
		}
		/// <summary>
		/// Ignored and version fields are never generated; hidden fields are generated only if they
		/// are primary keys.
		/// </summary>
		virtual public bool isGenerate() {
			return !(this.hidden && !this.pk || this.action == 0 || this.version);
		}
		virtual public java.util.List getAllClasses() {
			return this.classes;
		}
		/// <summary>
		/// A field is always a leaf: it has no children and no index for any node.
		/// </summary>
		virtual public javax.swing.tree.TreeNode getChildAt(int childIndex) {
			return null;
		}
		virtual public int getChildCount() {
			return 0;
		}
		virtual public javax.swing.tree.TreeNode getParent() {
			return this.parent;
		}
		virtual public int getIndex(javax.swing.tree.TreeNode node) {
			return -1;
		}
		virtual public bool getAllowsChildren() {
			return false;
		}
		virtual public bool isLeaf() {
			return true;
		}
		virtual public java.util.Enumeration children() {
			return null;
		}
		virtual public GenField getRefField() {
			return this.refField;
		}
		/// <summary>
		/// A generated (ag) partner is removed from its class before it is replaced; an owning
		/// partner is only unlinked.
		/// </summary>
		virtual public void setRefField(GenField newRefField) {
			if (this.refField != null && this.refField.ag) {
				this.refField.getGenClass().removeField(this.refField);
			}
			this.refField = newRefField;
		}
		/// <summary>
		/// Ordering: primary keys first, then by ascending action, then non-version before version,
		/// then ordinal name with null names last; non-GenField objects sort after this field. For
		/// example, pk "id" &lt; "name" &lt; version "ver" (all simple) &lt; reference "customer".
		/// </summary>
		virtual public int compareTo(Object o) {
			if (this == o) {
				return 0;
			}
			if (!(o is GenField)) {
				return -1;
			}
			GenField other = (GenField)o;
			if (this.pk && !other.pk) {
				return -1;
			}
			if (!this.pk && other.pk) {
				return 1;
			}
			// The action difference outranks the version flag, so a simple version field still
			// sorts before any reference.
			int diff = this.action - other.action;
			if (diff != 0) {
				return diff;
			}
			if (this.version && !other.version) {
				return 1;
			}
			if (!this.version && other.version) {
				return -1;
			}
			if (this.name != null) {
				if (other.name == null) {
					return -1;
				}
				return String.CompareOrdinal(this.name, other.name);
			}
			if (other.name == null) {
				return 0;
			}
			return 1;
		}
		virtual public JdbcColumn getJdbcColumn() {
			return this.jdbcColumn;
		}
		virtual public JdbcTable getJdbcTable() {
			return this.jdbcTable;
		}
		virtual public java.util.Map getFieldColMap() {
			return this.fieldColMap;
		}
		/// <summary>
		/// A null column is ignored; a later call for the same mapper overwrites the earlier
		/// column.
		/// </summary>
		virtual public void addMapping(GenMapper mapper, JdbcColumn srcCol) {
			if (srcCol != null) {
				this.fieldColMap.put(mapper, srcCol.getShortName());
			}
		}
		virtual public String getJavaDoc1() {
			return this.javaDoc1;
		}
		virtual public void setJavaDoc1(String javaDoc1) {
			this.javaDoc1 = javaDoc1;
			this.generate();
		}
		virtual public String getJavaDoc2() {
			return this.javaDoc2;
		}
		virtual public void setJavaDoc2(String javaDoc2) {
			this.javaDoc2 = javaDoc2;
			this.generate();
		}
		virtual public String getJavaDoc3() {
			return this.javaDoc3;
		}
		virtual public void setJavaDoc3(String javaDoc3) {
			this.javaDoc3 = javaDoc3;
			this.generate();
		}
		virtual public String getJavaDoc4() {
			return this.javaDoc4;
		}
		virtual public void setJavaDoc4(String javaDoc4) {
			this.javaDoc4 = javaDoc4;
			this.generate();
		}
		virtual public String getJavaDoc5() {
			return this.javaDoc5;
		}
		virtual public void setJavaDoc5(String javaDoc5) {
			this.javaDoc5 = javaDoc5;
			this.generate();
		}
		/// <summary>
		/// Gives "Class.field", or just the name when the field has no class.
		/// </summary>
		virtual public String getMappingDescr() {
			StringBuilder sbuf = new StringBuilder();
			if (this.genClass != null) {
				sbuf.Append(this.genClass.getName());
				sbuf.Append('.');
			}
			sbuf.Append(this.name);
			return sbuf.ToString();
		}
		virtual public String getMappingShortDescr() {
			return this.name;
		}
		/// <summary>
		/// A field with its own column exports that column; otherwise the element content comes
		/// from its type.
		/// </summary>
		virtual public Element getElement() {
			Element element = new Element("field");
			element.setAttribute("name", this.getName());
			if (this.getJdbcColumn() != null) {
				this.addColumn(element, this.getJdbcColumn());
			}
			else {
				GenType type = this.getGenType();
				this.addGenType(element, this, type, null);
			}
			return element;
		}
		/// <summary>
		/// Dispatches on the type class; any other type adds nothing. The label ("Owner", "Key" or
		/// "Value") matters only for class types.
		/// </summary>
		private void addGenType(Element parent, GenField field, GenType genType, String type) {
			if (genType is GenClass) {
				this.addGenClassType(parent, (GenClass)genType, field, type);
			}
			else if (genType is GenListType) {
				this.addGenListType(parent, (GenListType)genType, field);
			}
			else if (genType is GenDefaultType) {
				this.addGenDefaultType(parent, (GenDefaultType)genType, field);
			}
			else if (genType is GenMapType) {
				this.addGenMapType(parent, (GenMapType)genType, field);
			}
		}
		/// <summary>
		/// Writes the key and value type names, then a link table named after the field's jdbcTable
		/// holding owner, key and value references, each resolved through addGenType. The field
		/// must have a jdbcTable.
		/// </summary>
		private void addGenMapType(Element parent, GenMapType genMapType, GenField field) {
			Element mapEle = new Element("map");
			parent.addContent(mapEle);
			mapEle.setAttribute("key-type", genMapType.getKey().getName());
			mapEle.setAttribute("value-type", genMapType.getValue().getName());
			Element linkTab = createExtElement(mapEle, JDBC_PREFIX + "-link-table");
			addTable(linkTab, field.getJdbcTable().name);
			Element owner = createExtElement(linkTab, JDBC_PREFIX + "-owner-ref");
			this.addGenType(owner, field, field.getGenClass(), "Owner");
			Element key = createExtElement(linkTab, JDBC_PREFIX + "-key");
			this.addGenType(key, field, genMapType.getKey(), "Key");
			Element value = createExtElement(linkTab, JDBC_PREFIX + "-value");
			this.addGenType(value, field, genMapType.getValue(), "Value");
		}
		/// <summary>
		/// The first mapping targeting this exact type with a resolved column wins; otherwise the
		/// field's own column is used, and if neither exists nothing is written.
		/// </summary>
		private void addGenDefaultType(Element parent, GenDefaultType genDefaultType, GenField field) {
			java.util.Iterator it = field.getMapping().iterator();
			while (it.hasNext()) {
				FieldColMapper fcm = (FieldColMapper)it.next();
				if ((object)fcm.getMapper() == (object)genDefaultType) {
					JdbcColumn jdbcCol = fcm.getMappedCol();
					if (jdbcCol != null) {
						this.addColumn(parent, jdbcCol);
						return;
					}
				}
			}
			// This fallback also runs when a matching mapping exists but has no column.
			if (field.getJdbcColumn() != null) {
				this.addColumn(parent, field.getJdbcColumn());
			}
		}
		/// <summary>
		/// The generated side writes only an inverse pointing at its partner's name. The owning
		/// side writes a link table with owner and value references, plus sequence columns.
		/// </summary>
		private void addGenListType(Element fieldEle, GenListType genListType, GenField field) {
			Element listEle = new Element("collection");
			fieldEle.addContent(listEle);
			if (field.isWeak()) {
				createExtElement(listEle, "inverse", field.getRefField().getName());
			}
			else {
				Element linkTab = createExtElement(listEle, JDBC_PREFIX + "-link-table");
				addTable(linkTab, field.getJdbcTable().name);
				Element owner = createExtElement(linkTab, JDBC_PREFIX + "-owner-ref");
				this.addGenType(owner, field, field.getGenClass(), "Owner");
				Element value = createExtElement(linkTab, JDBC_PREFIX + "-value");
				this.addGenType(value, field, genListType.getGenType(), "Value");
				// A mapping keyed by the list type itself is a sequence column; every such mapping
				// with a column becomes a sequence element.
				java.util.List mappings = field.getMapping();
				bool seqMapped = false;
				java.util.Iterator it = mappings.iterator();
				while (it.hasNext()) {
					FieldColMapper fcm = (FieldColMapper)it.next();
					if ((object)fcm.getMapper() == (object)genListType) {
						JdbcColumn jdbcCol = fcm.getMappedCol();
						if (jdbcCol != null) {
							seqMapped = true;
							Element seq = createExtElement(linkTab, JDBC_PREFIX + "-sequence");
							this.addColumn(seq, jdbcCol);
						}
					}
				}
				// Without any sequence column the collection is marked unordered.
				if (!seqMapped) {
					createExtElement(listEle, "ordered", "false");
				}
			}
		}
		/// <summary>
		/// Keeps only the mappings that target a primary-key field of genClass. The list comes
		/// fresh from getMapping, so removing entries through the iterator leaves fieldColMap
		/// untouched.
		/// </summary>
		private void addGenClassType(Element fieldEle, GenClass genClass, GenField field, String type) {
			java.util.List mappings = field.getMapping();
			java.util.List pkFields = genClass.getPkFields();
			java.util.Iterator it = mappings.iterator();
			while (it.hasNext()) {
				FieldColMapper fcm = (FieldColMapper)it.next();
				GenMapper mapper = fcm.getMapper();
				// A wrapper whose label matches the requested role is unwrapped to its field
				// first, so "Owner" mappings are tested against the owner's keys.
				if (type != null && mapper is FieldMappingWrapper) {
					FieldMappingWrapper wrapper = (FieldMappingWrapper)mapper;
					if (type.Equals(wrapper.getType())) {
						mapper = wrapper.getGenField();
					}
				}
				if (!pkFields.contains(mapper)) {
					it.remove();
				}
			}
			this.addMappings(mappings, fieldEle);
		}
		/// <summary>
		/// A single mapping writes its column directly, or nothing if the column is null. Any other
		/// count writes one ref element per mapping, named by its short name; zero mappings write
		/// nothing.
		/// </summary>
		private void addMappings(java.util.List mappings, Element fieldEle) {
			int count = mappings.size();
			if (count == 1) {
				JdbcColumn col = ((FieldColMapper)mappings.get(0)).getMappedCol();
				if (col != null) {
					this.addColumn(fieldEle, col);
				}
			}
			else {
				java.util.Iterator it = mappings.iterator();
				while (it.hasNext()) {
					FieldColMapper fcm = (FieldColMapper)it.next();
					Element refEle = createExtElement(fieldEle, JDBC_PREFIX + "-ref", fcm.getShortName());
					this.addColumn(refEle, fcm.getMappedCol());
				}
			}
		}
		virtual public bool isLocked() {
			if (this.genClass != null) {
				return this.genClass.isLocked();
			}
			return false;
		}
		/// <summary>
		/// Parents named "class" receive simple and reference fields, and parents named "table"
		/// receive collection and map fields; any other parent gets nothing.
		/// </summary>
		virtual public void saveToElement(Element parent) {
			if (parent.getName().Equals("class")) {
				this.saveSimpleToElement(parent);
			}
			else if (parent.getName().Equals("table")) {
				this.saveColToElement(parent);
			}
		}
		/// <summary>
		/// Skips generated fields and every action up to reference. It writes the name, numeric
		/// action, owning table, type, mappings and javadoc, plus an inverse element that carries
		/// the partner's name and javadoc.
		/// </summary>
		virtual public void saveColToElement(Element parent) {
			if (this.ag || this.action <= 2 || this.action == 0) {
				return;
			}
			Element ele = new Element("field");
			parent.addContent(ele);
			ele.setAttribute("name", this.getName());
			ele.setAttribute("type", Convert.ToString(this.action));
			if (this.genClass != null) {
				ele.setAttribute("owner", this.genClass.getJdbcTable().name);
			}
			this.saveTypeToElement(ele, this.genType);
			this.addMappings(ele);
			this.saveJavaDocToElement(ele);
			if (this.refField != null) {
				Element inverseEle = new Element("inverse");
				ele.addContent(inverseEle);
				inverseEle.setAttribute("name", this.refField.getName());
				this.refField.saveJavaDocToElement(inverseEle);
			}
		}
		/// <summary>
		/// Lists write their element type directly on the parent, and maps nest key and value
		/// children recursively; createTypeFromElement reads this same shape back.
		/// </summary>
		virtual public void saveTypeToElement(Element parent, GenType genType) {
			if (genType is GenDefaultType) {
				GenDefaultType defaultType = (GenDefaultType)genType;
				parent.setAttribute("valueType", defaultType.getFullName());
			}
			else if (genType is GenClass) {
				GenClass refClass = (GenClass)genType;
				parent.setAttribute("reference", refClass.getJdbcTable().name);
			}
			else if (genType is GenListType) {
				GenListType listType = (GenListType)genType;
				this.saveTypeToElement(parent, listType.getGenType());
			}
			else if (genType is GenMapType) {
				GenMapType mapType = (GenMapType)genType;
				GenType key = mapType.getKey();
				if (key != null) {
					Element keyEle = new Element("key");
					parent.addContent(keyEle);
					this.saveTypeToElement(keyEle, key);
				}
				GenType value = mapType.getValue();
				if (value != null) {
					Element valueEle = new Element("value");
					parent.addContent(valueEle);
					this.saveTypeToElement(valueEle, value);
				}
			}
		}
		/// <summary>
		/// Skips generated and simple fields. Each mapping with a resolved column is written as a
		/// field/column pair, and loadMappings parses the field name back.
		/// </summary>
		private void addMappings(Element parent) {
			if (this.ag || this.action == 1) {
				return;
			}
			java.util.Iterator it = this.getMapping().iterator();
			while (it.hasNext()) {
				FieldColMapper fcm = (FieldColMapper)it.next();
				JdbcColumn jdbcCol = fcm.getMappedCol();
				if (jdbcCol != null) {
					Element mappingEle = new Element("mapping");
					parent.addContent(mappingEle);
					mappingEle.setAttribute("field", fcm.getFieldName());
					mappingEle.setAttribute("column", jdbcCol.name);
				}
			}
		}
		/// <summary>
		/// Handles simple and reference fields only. isPK and isVersion are written only when true,
		/// and column only for a default-type field that has a column.
		/// </summary>
		virtual public void saveSimpleToElement(Element parent) {
			if (this.ag || this.action > 2 || this.action == 0) {
				return;
			}
			Element ele = new Element("field");
			parent.addContent(ele);
			ele.setAttribute("name", this.getName());
			ele.setAttribute("type", Convert.ToString(this.action));
			if (this.pk) {
				ele.setAttribute("isPK", this.pk ? "true" : "false");
			}
			if (this.version) {
				ele.setAttribute("isVersion", this.version ? "true" : "false");
			}
			if (this.genType is GenDefaultType && this.jdbcColumn != null) {
				ele.setAttribute("column", this.jdbcColumn.name);
			}
			this.saveTypeToElement(ele, this.genType);
			this.addMappings(ele);
			this.saveJavaDocToElement(ele);
			if (this.refField != null) {
				Element inverseEle = new Element("inverse");
				ele.addContent(inverseEle);
				inverseEle.setAttribute("name", this.refField.getName());
				this.refField.saveJavaDocToElement(inverseEle);
			}
		}
		/// <summary>
		/// Writes one child per javadoc slot.
		/// </summary>
		virtual public void saveJavaDocToElement(Element parent) {
			this.saveJavaDocToElement(parent, "javaDoc1", this.javaDoc1);
			this.saveJavaDocToElement(parent, "javaDoc2", this.javaDoc2);
			this.saveJavaDocToElement(parent, "javaDoc3", this.javaDoc3);
			this.saveJavaDocToElement(parent, "javaDoc4", this.javaDoc4);
			this.saveJavaDocToElement(parent, "javaDoc5", this.javaDoc5);
		}
		/// <summary>
		/// Empty content produces no element, so loading yields null for that slot.
		/// </summary>
		private void saveJavaDocToElement(Element parent, String name, String content) {
			if (com.valvirel.core.jdo.tools.workbench.model.MdUtils.isStringNotEmpty(content)) {
				Element ele = new Element(name);
				parent.addContent(ele);
				ele.addContent(content);
			}
		}
		/// <summary>
		/// The order matters. The action comes first so that the pk, type and mapping logic see it,
		/// and mappings load after the type because non-dotted entries key on genType. The inverse
		/// pair is rebuilt before the partner is renamed.
		/// </summary>
		virtual public void loadFromElement(Element fieldEle, java.util.Map tableClass) {
			this.setAction(java.lang.Integer.parseInt(fieldEle.getAttributeValue("type")));
			String isPkStr = fieldEle.getAttributeValue("isPK");
			if (isPkStr != null) {
				this.setPk(new java.lang.Boolean(isPkStr).booleanValue());
			}
			String isVersionStr = fieldEle.getAttributeValue("isVersion");
			if (isVersionStr != null) {
				this.setVersion(new java.lang.Boolean(isVersionStr).booleanValue());
			}
			// Reference fields (action 2) read their referenced class here.
			this.loadTypeFromElement(fieldEle, tableClass);
			this.loadMappings(fieldEle);
			this.loadJavaDocFromElement(fieldEle);
			Element inverseEle = fieldEle.getChild("inverse");
			if (inverseEle != null) {
				if (this.action == 2) {
					this.setCreateOne2Many(true);
				}
				else if (this.action == 4) {
					this.setCreateMany2Many(true);
				}
				if (this.refField != null) {
					this.refField.setName(inverseEle.getAttributeValue("name"));
					this.refField.loadJavaDocFromElement(inverseEle);
				}
			}
			// The name is applied last because setGenType and the inverse setup may have renamed
			// the field.
			this.setName(fieldEle.getAttributeValue("name"));
		}
		/// <summary>
		/// Simple, reference and map fields use the stored type as is, link-table fields wrap it in
		/// a list, and one-to-many fields set no type here.
		/// </summary>
		virtual public void loadTypeFromElement(Element element, java.util.Map tableClass) {
			if (this.action == 1 || this.action == 2) {
				this.setGenType(this.createTypeFromElement(element, tableClass));
			}
			else if (this.action == 4) {
				this.setGenType(new GenListType(this, this.createTypeFromElement(element, tableClass)));
			}
			else if (this.action == 6) {
				this.setGenType(this.createTypeFromElement(element, tableClass));
			}
		}
		/// <summary>
		/// valueType wins over reference; an element with neither becomes a map type, with key and
		/// value built recursively when present, or left unset otherwise. A reference to an unknown
		/// table yields null.
		/// </summary>
		virtual public GenType createTypeFromElement(Element element, java.util.Map tableClass) {
			String valueType = element.getAttributeValue("valueType");
			if (valueType != null) {
				// Names containing "[]" after the first character are kept as plain type names;
				// all others are loaded as classes.
				if (valueType.IndexOf("[]", StringComparison.Ordinal) > 0) {
					return new GenDefaultType(valueType);
				}
				return new GenDefaultType(com.valvirel.core.util.BeanUtils.loadClass(valueType, false, com.ms.vjsharp.lang.ObjectImpl.getClass(this).getClassLoader()));
			}
			String reference = element.getAttributeValue("reference");
			if (reference != null) {
				return (GenClass)tableClass.get(reference);
			}
			GenMapType mapType = new GenMapType(this);
			Element keyEle = element.getChild("key");
			if (keyEle != null) {
				mapType.setKey(this.createTypeFromElement(keyEle, tableClass));
			}
			Element valueEle = element.getChild("value");
			if (valueEle != null) {
				mapType.setValue(this.createTypeFromElement(valueEle, tableClass));
			}
			return mapType;
		}
		/// <summary>
		/// Ignored and simple fields load nothing, and entries whose column is not in the table are
		/// skipped.
		/// </summary>
		private void loadMappings(Element parent) {
			if (this.action <= 1) {
				return;
			}
			java.util.Iterator it = parent.getChildren("mapping").iterator();
			while (it.hasNext()) {
				Element mappingEle = (Element)it.next();
				String fieldName = mappingEle.getAttributeValue("field");
				String columnName = mappingEle.getAttributeValue("column");
				JdbcColumn col = this.getColByName(columnName);
				if (col == null) {
					continue;
				}
				// A dotted name such as "Customer.id (Owner)" gives class Customer, field id and
				// role Owner; the role is cut after " (" with its last character dropped, and
				// mapped through a FieldMappingWrapper.
				int ind = fieldName.IndexOf('.');
				if (ind > 0) {
					String className = fieldName.Substring(0, ind);
					String field = fieldName.Substring(ind + 1);
					String typeName = null;
					if (field != null) {
						String fullField = field;
						// The search stops at the first class with a matching name, even if that
						// class lacks the field.
						int typeStart = fullField.IndexOf(" (", StringComparison.Ordinal);
						if (typeStart > 0) {
							field = fullField.Substring(0, typeStart);
							typeName = fullField.Substring(typeStart + 2);
							typeName = typeName.Substring(0, typeName.Length - 1);
						}
					}
					java.util.Iterator classIt = this.classes.iterator();
					while (classIt.hasNext()) {
						GenClass gc = (GenClass)classIt.next();
						if (gc.getName().Equals(className)) {
							GenField gf = gc.getField4Name(field);
							if (gf != null) {
								if (typeName != null) {
									this.fieldColMap.put(new FieldMappingWrapper(gf, typeName), col.getShortName());
								}
								else {
									this.fieldColMap.put(gf, col.getShortName());
								}
							}
							break;
						}
					}
				}
				else {
					// Without a dot, a list field at link-table action or below is also mapped
					// under its element type unless the entry is "Sequence Col"; every entry is
					// mapped under genType.
					if (this.genType is GenListType && this.action <= 4 && !"Sequence Col".Equals(fieldName)) {
						this.fieldColMap.put(((GenListType)this.genType).getGenType(), col.getShortName());
					}
					this.fieldColMap.put(this.genType, col.getShortName());
				}
			}
		}
		/// <summary>
		/// Uses the field's own table, else the class's table, and matches names exactly and
		/// case-sensitively; null slots in the column array are skipped.
		/// </summary>
		virtual public JdbcColumn getColByName(String name) {
			JdbcTable table = this.jdbcTable;
			if (table == null && this.genClass != null) {
				table = this.genClass.getJdbcTable();
			}
			if (name == null || table == null) {
				return null;
			}
			for (int i = 0; i < table.cols.Length; i++) {
				JdbcColumn col = table.cols[i];
				if (col != null && name.Equals(col.name)) {
					return col;
				}
			}
			return null;
		}
		/// <summary>
		/// A missing child sets that slot to null, clearing any earlier text; found text is
		/// trimmed.
		/// </summary>
		virtual public void loadJavaDocFromElement(Element parent) {
			this.javaDoc1 = this.loadJavaDocFromElement(parent, "javaDoc1");
			this.javaDoc2 = this.loadJavaDocFromElement(parent, "javaDoc2");
			this.javaDoc3 = this.loadJavaDocFromElement(parent, "javaDoc3");
			this.javaDoc4 = this.loadJavaDocFromElement(parent, "javaDoc4");
			this.javaDoc5 = this.loadJavaDocFromElement(parent, "javaDoc5");
		}
		private String loadJavaDocFromElement(Element parent, String name) {
			Element javaDocEle = parent.getChild(name);
			if (javaDocEle != null) {
				return javaDocEle.getTextTrim();
			}
			return null;
		}
		virtual public TreeLevel2 getTreeLevel2() {
			return this.treeLevel2;
		}
		/// <summary>
		/// The argument is ignored; the tree level receives this field's lock state, which comes
		/// from its class.
		/// </summary>
		virtual public void setLocked(bool islocked) {
			if (this.treeLevel2 != null) {
				this.treeLevel2.setLocked(this.isLocked());
			}
		}
		virtual public void setHidden(bool hidden) {
			this.hidden = hidden;
			this.generate();
		}
		virtual public bool isHidden() {
			return this.hidden;
		}
		virtual public java.util.List getSharedFields() {
			return this.sharedFields;
		}
		/// <summary>
		/// For every known class, maps the column to the pk field named prefName, or else to the
		/// class's first pk; classes without keys are skipped. Because fieldColMap is keyed by
		/// mapper, each class's chosen key gets its own entry.
		/// </summary>
		virtual public void setDefaultCol(JdbcColumn jdbcColumn, String prefName) {
			if (jdbcColumn != null) {
				java.util.Iterator classIt = this.getAllClasses().iterator();
				while (classIt.hasNext()) {
					GenClass gc = (GenClass)classIt.next();
					java.util.List pks = gc.getPkFields();
					bool mapped = false;
					if (com.valvirel.core.jdo.tools.workbench.model.MdUtils.isStringNotEmpty(prefName)) {
						java.util.Iterator pkIt = pks.iterator();
						while (pkIt.hasNext()) {
							GenField pkField = (GenField)pkIt.next();
							if (prefName.Equals(pkField.getName())) {
								this.addMapping(pkField, jdbcColumn);
								mapped = true;
								break;
							}
						}
					}
					if (!mapped && pks.size() > 0) {
						this.addMapping((GenMapper)pks.get(0), jdbcColumn);
					}
				}
			}
		}
		/// <summary>
		/// Reported only for primary keys, which isPk further limits to simple fields.
		/// </summary>
		virtual public bool isAutoInc() {
			return this.autoInc && this.isPk();
		}
		/// <summary>
		/// Unlike most setters, this one does not regenerate code.
		/// </summary>
		virtual public void setAutoInc(bool autoInc) {
			this.autoInc = autoInc;
		}
	}
}
