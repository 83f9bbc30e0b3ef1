/*
 * Models one field of a persistent class in the mapping workbench. It ties together the field's
 * XML element, the reflected field wrapper, and the compiled FieldMetaData and JdbcField for that
 * field. init attaches the element and clears derived state. analyze then works out the type
 * strings and the category, and picks the column for the selected database. analyzePass2 resolves
 * referenced classes and builds the sub-fields of an embedded reference. setClassMetaData attaches
 * runtime metadata and link tables. Most members read or write attributes and vendor extensions on
 * the element, often wrapped as MdValue objects with a pick list and default text. Members that
 * switch on category send each call to the collection, array or map variant.
 */
using System;
using System.Text;
using OpenAccess.Sdk.CodeModelWrapper;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.metadata;
using com.valvirel.core.metadata.parser;
using Field = OpenAccess.Sdk.CodeModelWrapper.Field;
using Class = OpenAccess.Sdk.CodeModelWrapper.Class;
using List = java.util.List;
using ArrayList = java.util.ArrayList;
using Iterator = java.util.Iterator;
using Content = org.jdom.Content;

namespace com.valvirel.core.jdo.tools.workbench.model
{
public class MdField : java.io.Serializable, MDStatics, JdoExtensionKeys, java.lang.Comparable, MdColumnOwner,
         MdProjectProvider, OpenAccess.Sdk.IDEMetaData.IMdField
{
   /// <summary>
   /// Values stored in category. analyze assigns NONE and EXTERNALIZED itself and takes every other
   /// value from mdClass.getFieldCategory; UNKNOWN (0) stays when no field wrapper is attached.
   /// </summary>
   private const int FIELD_CATEGORY_UNKNOWN = 0;
   private const int FIELD_CATEGORY_DATASTORE_PK = 1;
   private const int FIELD_CATEGORY_CLASS_ID = 2;
   private const int FIELD_CATEGORY_VERSION = 3;
   private const int FIELD_CATEGORY_SIMPLE = 4;
   private const int FIELD_CATEGORY_REF = 5;
   private const int FIELD_CATEGORY_POLYREF = 6;
   private const int FIELD_CATEGORY_CONTAINER = 7;
   private const int FIELD_CATEGORY_ARRAY = 8;
   private const int FIELD_CATEGORY_MAP = 9;
   private const int FIELD_CATEGORY_TRANSACTIONAL = 10;
   private const int FIELD_CATEGORY_NONE = 11;
   private const int FIELD_CATEGORY_EXTERNALIZED = 12;

   /// <summary>
   /// Codes returned by getPersistenceModifierInt. PM_UNKNOWN means the persistence-modifier
   /// attribute holds text that matches none of the three strings below.
   /// </summary>
   private const int PM_UNKNOWN = 0;
   private const int PM_PERSISTENT = 1;
   private const int PM_TRANSACTIONAL = 2;
   private const int PM_NONE = 3;

   /// <summary>
   /// Attribute values compared against the persistence-modifier attribute; a missing attribute is
   /// resolved through isDefaultPersistentField.
   /// </summary>
   private const String PM_PERSISTENT_STR = "persistent";
   private const String PM_TRANSACTIONAL_STR = "transactional";
   private const String PM_NONE_STR = "none";

   /// <summary>
   /// Values of the auto-set extension. BOTH stands for created plus modified, and the setAutoSet*
   /// methods move between the three values and null.
   /// </summary>
   private const String CREATED = "created";
   private const String MODIFIED = "modified";
   private const String BOTH = "both";

   /// <summary>
   /// Attribute names on the field element, plus the names of its collection, array and map child
   /// elements that nested extensions are read from and written to.
   /// </summary>
   private const String FIELD_NAME = "name";
   private const String PERSISTENCE_MODIFIER = "persistence-modifier";
   private const String PRIMARY_KEY = "primary-key";
   private const String NULL_VALUE = "null-value";
   private const String DEFAULT_FETCH_GROUP = "default-fetch-group";
   private const String INDEX = "indexed";
   private const String COLLECTION = "collection";
   private const String ARRAY = "array";
   private const String MAP = "map";
   private const String EMBEDDED_ELEMENT = "embedded-element";
   private const String EMBEDDED_KEY = "embedded-key";
   private const String EMBEDDED_VALUE = "embedded-value";
   private const String MAP_VALUE_TYPE = "value-type";

   /// <summary>
   /// Extension keys passed to XmlUtils for reading and writing vendor extensions. moveLinkTable
   /// turns two of them into key strings through JdoExtension.toKeyString.
   /// </summary>
   private const int ORDERED = 2;
   private const int FETCH_GROUP = 6;
   private const int DEPENDENT = 9;
   private const int KEYS_DEPENDENT = 10;
   private const int AUTO_SET = 11;
   private const int ORDERING = 15;
   private const int NULL_IF_NOT_FOUND = 17;
   private const int MANAGED = 22;
   private const int FACTORY_CLASS_NAME = 32;
   private const int EXTERNALIZER = 33;
   private const int JDBC_CONSTRAINT = 106;
   private const int INVERSE_COL = 111;
   private const int JDBC_POLICY = 119;
   private const int JDBC_LINK_TABLE_NAME = 126;
   private const int JDBC_USE_JOIN = 128;
   private const int JDBC_INVERSE_ORDER_COL_NAME = 145;
   private const int JDBC_INVERSE_PRIMARY_KEY_FIELDS_COL_NAME = 148;
   private const int INVERSE = 149;

   /// <summary>
   /// Owning class, this field's XML element, and the column for the selected database. col is null
   /// for categories that map through a link table, several columns or no column at all.
   /// </summary>
   public MdClass mdClass;
   public MdElement element;
   public MdColumn col;
   /// <summary>
   /// Reflected field wrapper and its type. fieldType keeps the array type itself, while typeStr is
   /// built from the component type with "[]" appended.
   /// </summary>
   public Field field;
   public Class fieldType;

   /** The field type in the same form as in the meta data. */
   public String typeStr;

   /** Type without the package prefix if same as this class's package. */
   public String shortTypeStr;

   /** 
    * One of FIELD_CATEGORY_*.
    * */
   public int category;

   /** 
    * The class of the field if it's a reference (returned from the factory).
    * */
   public MdClass refClass;

   /// <summary>
   /// Runtime metadata looked up by field name in findFieldMetaData. jdbcField is set only when the
   /// store field is a JdbcField.
   /// </summary>
   public FieldMetaData fmd;
   public JdbcField jdbcField;
   /// <summary>
   /// Set only when jdbcField is a JdbcLinkCollectionField; linkTable provides the default link
   /// table name and drives writeMappingsToMetaData.
   /// </summary>
   private JdbcLinkCollectionField linkField;
   private JdbcTable linkTable;
   /// <summary>
   /// Sub-fields of an embedded reference, built by analyzePass2Ref. It stays null until that
   /// method runs for an embedded ref whose class was found.
   /// </summary>
   private List embeddedFields;  // of MdField

   /// <summary>
   /// Icon file names returned by getTreeIcon for each category and relationship shape.
   /// </summary>
   public const String ICON_CLASS_ID =  "ClassID16.gif";
   public const String ICON_PRIMARY_KEY = "PrimaryKey16.gif";
   public const String ICON_VERSION =  "Version16.gif";   
   public const String ICON_SIMPLE =  "Simple16.gif";
   public const String ICON_EXTERNALIZED =  "Externalized16.gif";
   public const String ICON_REF =  "Reference16.gif";
   public const String ICON_LINK_TABLE =  "LinkTable16.gif";
   public const String ICON_MAP =  "TreeMap16.gif";
   public const String ICON_TRANSACTIONAL =  "Transactional16.gif";   
   public const String ICON_NOT_PERSISTENT =  "NotPersistent16.gif";   
   public const String ICON_ONE_TO_MANY =  "OneToMany16.gif";
   public const String ICON_MANY_TO_MANY =  "ManyToMany16.gif";
   public const String ICON_POLYREF =  "PolyRef16.gif";
   public const String ICON_UNKNOWN =  "Unknown16.gif";
   public const String ICON_EMBEDDED =  "Embedded16.gif";

   public MdField() {
   }

   /// <summary>
   /// Rebinds the field to a class and element and clears every derived value. analyze and
   /// findFieldMetaData must run again before the type, category, column or JDBC data are usable.
   /// The element's virtual parent becomes the class element.
   /// </summary>
   public virtual void init(MdClass mdClass, MdElement element) {
      this.mdClass = mdClass;
      this.element = element;
      element.setVirtualParent(((MdClassOrInterface) mdClass).getElement());
      col = null;
      field = null;
      fieldType = null;
      typeStr = null;
      shortTypeStr = null;
      category = 0;
      refClass = null;
      fmd = null;
      jdbcField = null;
      linkField = null;
      linkTable = null;
   }

   /** Create a base field. */
   public virtual void init(MdClass mdClass, Field rf) {
      // The element is created first so that setName has an attribute to write into. The wrapper
      // is attached afterwards, and analyze is not called here.
      init(mdClass, createElement());
      setName(rf.getName());
      setField(rf);
   }

   public virtual MdElement createElement() {
      // A fresh "field" element. Subclasses may override this to build their own element.
      MdElement element = new MdElement("field");
      return element;
   }

   public virtual JdbcTable getLinkTable() {
      return linkTable;
   }

   /// <summary>
   /// Works out typeStr, shortTypeStr and category from the wrapper field and the persistence
   /// modifier, then refreshes the column through selectedDBChanged. With no wrapper the type
   /// strings become "(unknown)" and the category becomes 0.
   /// </summary>
   public virtual void analyze() {
      Class ft;
      if (field == null) {
         fieldType = null;
         typeStr = shortTypeStr = "(unknown)";
         category = 0;
      }
      else {
         ft = fieldType = field.getType();
         bool isArray = ft.isArray();
         // For arrays the type strings come from the component type, and "[]" is appended further
         // down after the package has been stripped.
         if (isArray) ft = ft.getComponentType();
         typeStr = ft.getName();
         shortTypeStr = typeStr;
         // strip off package prefix if it's the same as our package
         int n = typeStr.LastIndexOf('.');
         if (n >= 0) {
            string p = typeStr.Substring(0, n);
            if (p.Equals(mdClass.getClsPackage())) {
               shortTypeStr = typeStr.Substring(n + 1);
            }
         }
         if (isArray) {
            shortTypeStr+= "[]";
            typeStr+= "[]";
         }

         // Set the field category. This is based on the persistence modifier
         // and the field type.
         int persMod = getPersistenceModifierInt();
         // A missing modifier on a field that is not persistent by default, or unrecognised
         // modifier text, both yield the NONE category, so such fields get no column.
         if (persMod == PM_UNKNOWN || persMod == PM_NONE) {
            category = FIELD_CATEGORY_NONE;
         }
         else if (getExternalizerStr() != null) {
            category = FIELD_CATEGORY_EXTERNALIZED;
         } else {
            category = mdClass.getFieldCategory(persMod, field.getType());
         }
      }
      // Runs at the end so that the column choice in findCol sees the category just computed.
      selectedDBChanged(mdClass.getSelectedDB());
   }

   /// <summary>
   /// Rebuilds col for the given database and passes the change down to the sub-fields of an
   /// embedded ref. Other categories have no embedded fields to update.
   /// </summary>
   public virtual void selectedDBChanged(String selectedDB) {
      findCol(selectedDB);
      if (isEmbeddedRef() && embeddedFields != null) {
         Iterator i = embeddedFields.iterator();
         while (i.hasNext()) {
            MdEmbeddedField f = (MdEmbeddedField) i.next();
            f.selectedDBChanged(selectedDB);
         }
      }
   }

   /** Find the col on our element for the selected db. */
   private void findCol(String selectedDB) {
      // Simple, version, class id, datastore pk, externalized and unknown categories keep the
      // default of true and always get a column; only the cases below can go without one.
      bool alwaysHaveCol = true;
      // A column is needed for embedded arrays only. References need one unless they map to a
      // composite primary key or are embedded, because those cases use several columns or embedded
      // sub-field columns.
      switch (category) {
         case FIELD_CATEGORY_ARRAY:
            alwaysHaveCol = isEmbedded();
            break;
         case FIELD_CATEGORY_CONTAINER:
         case FIELD_CATEGORY_MAP:
         case FIELD_CATEGORY_POLYREF:
         case FIELD_CATEGORY_NONE:
         case FIELD_CATEGORY_TRANSACTIONAL:
            alwaysHaveCol = false;
            break;
         case FIELD_CATEGORY_REF:
            alwaysHaveCol = !isCompositePkRef() && !isEmbedded();
            break;
      }
      if (alwaysHaveCol) {
         // The column element for this database is found or created under the field element. Each
         // call builds a new MdColumn wrapper around it.
         col = new MdColumn(XmlUtils.findOrCreateColElement(element, selectedDB));
         col.setOwner(this);
         // Only the first main-table column is bound, because col represents a single column. It
         // is left unbound until JDBC metadata has been attached.
         col.setJdbcColumn(jdbcField != null && jdbcField.mainTableCols != null ? jdbcField.mainTableCols[0]
                  : null);
         // Reference columns skip the type-based defaults here; analyzePass2Ref later gives them
         // defaults taken from the referenced class's primary key column.
         if (category != FIELD_CATEGORY_REF) {
            ((MdClassOrInterface) mdClass).getMdDataStore().updateColDefs(getMappingTypeStr(), col);
         }
      }
      else {
         col = null;
      }
   }

   /// <summary>
   /// Second pass, called after analyze because it relies on category and typeStr. Only reference
   /// fields have extra work.
   /// </summary>
   public virtual void analyzePass2() {
      if (category == FIELD_CATEGORY_REF) {
         analyzePass2Ref();
      }
   }

   /// <summary>
   /// Resolves refClass from typeStr across the project. For an embedded ref it also builds
   /// embeddedFields and drops col. Otherwise it picks the column defaults: none when the class is
   /// unknown, JDBC stats only when the user set a type, or else the defaults of the referenced
   /// primary key column.
   /// </summary>
   public virtual void analyzePass2Ref() {
      refClass = ((MdClassOrInterface) mdClass).getMdProject().findClass(typeStr);
      if (isEmbeddedRef()) {
         if (refClass != null) {
            // Maps sub-field name to embedded field, so that fields already saved as extensions
            // are reused instead of duplicated in the second loop.
            java.util.HashMap emap = new java.util.HashMap();
            embeddedFields = new ArrayList(refClass.getFieldList().size());
            Iterator i = getElement().getChildren("extension").iterator();
            while (i.hasNext()) {
               MdElement ext = (MdElement) i.next();
               String vn = ext.getAttributeValue("vendor-name");
               // Extensions without a vendor name, or from another vendor, are skipped; only
               // "field" keys from our vendor become embedded fields.
               if (vn == null || !MetaDataParser.isOurVendorName(vn)) {
                  continue;
               }
               String key = ext.getAttributeValue("key");
               if (key != null && key.Equals("field")) {
                  MdEmbeddedField mef = new MdEmbeddedField(this);
                  mef.init(mdClass, ext);
                  emap.put(mef.getName(), mef);
                  embeddedFields.add(mef);
               }
            }
            // Second loop: each field of the referenced class is matched by name to a saved
            // embedded field, or a new one is created. Identity, version, datastore-pk and
            // class-id fields are never embedded.
            i = refClass.getFieldList().iterator();
            while (i.hasNext()) {
               MdField rf = (MdField) i.next();
               if (rf.isPrimaryKeyField() || rf is MdOptLockingField 
                  || rf is MdDatastorePKField || rf is MdClassIdField) {
                  continue;
               }
               String fName = rf.getName();
               MdEmbeddedField ef = (MdEmbeddedField) emap.get(fName);
               if (ef == null) {
                  ef = new MdEmbeddedField(this);
                  // A field with no saved extension gets a fresh element built by the embedded
                  // field itself, then takes the referenced field's name.
                  ef.init(mdClass, ef.createElement()); 
                  ef.setName(fName);
                  embeddedFields.add(ef);
               }
               // The referenced field supplies defaults, and its reflected wrapper, when present,
               // supplies the type, so the embedded copy is analyzed like the original.
               ef.setDefaultField(rf);
               Field rclFld = rf.field;
               if (rclFld != null) {
                  ef.setField(rclFld);
               }
            }
            // Analysis waits until the list is complete, and each sub-field runs both passes, so
            // embedded refs nested inside it are resolved too.
            i = embeddedFields.iterator();
            while (i.hasNext()) {
               MdEmbeddedField mef = (MdEmbeddedField) i.next();
               mef.analyze();
               mef.analyzePass2();
            }
         }
         // An embedded ref has no column of its own because its sub-fields own the columns, so the
         // default logic below is skipped by returning early.
         col = null;
      }
      if (col == null) return;
      if (refClass == null) {
         // leave type unset so default is used
         col.setDef(null);
      } else if (col.getTypeStr() != null) {
         // User specified one so update stats but leave type alone.
         MdColumn pkc = refClass.getPkColumn();
         ((MdClassOrInterface) mdClass).getMdDataStore().updateColDefsJdbc(col,
                  pkc != null ? pkc.getType().ToString() : null);
      } else {
         // With no user type, every column default (type, SQL type, length, scale, nulls,
         // converter) follows the referenced class's primary key column.
         col.setDef(new RefColDefaults(refClass));
      }
   }

   public virtual MdClass getRefClass() {
      return refClass;
   }

   /// <summary>
   /// Resolves the map key type through the owning package's findClass, so a short name is looked
   /// up relative to that package. It returns null when no key type is known.
   /// </summary>
   public virtual MdClass getKeyClass() {
      String s = getKeyTypeStr();
      return s == null ? null : ((MdClassOrInterface) mdClass).getMdPackage().findClass(s);
   }

   public virtual MdClass getValueClass() {
      String s = getValueTypeStr();
      return s == null ? null : ((MdClassOrInterface) mdClass).getMdPackage().findClass(s);
   }

   public virtual MdProject getMdProject() {
      return getProject();
   }

   /**
    * Called after an emptyChanged event for one of our columns.
    */
   public virtual void columnEmptyChanged(MdColumn c) {
   }

   /**
    * Find a field of the same type as us on our element type class that has
    * its inverse field set to us.
    */
   public virtual MdField findCollectionFieldWithInverse() {
      // Searches the element class's fields from last to first for a field whose inverse names
      // this field and whose element type is our qualified class name. It returns the first match,
      // or null when the element class, our name or our type is missing.
      String name = getName();
      String myType = ((MdClassOrInterface) getMdClass()).getQName();
      MdClass otherClass = getColElementTypeMdClass();
      MdField rv = null;
      if (otherClass != null && name != null && myType != null) {
         List fl = otherClass.getFieldList();
         int i;
         for (i = fl.size() - 1; i >= 0; i--) {
            MdField mdf = (MdField) fl.get(i);
            String inv = mdf.getInverseStr();
            if (inv != null && inv.Equals(name) && myType.Equals(mdf.getElementQType())) {
               rv = mdf;
               break;
            }
         }
      }
      return rv;
   }

   /// <summary>
   /// A type change on a non-reference column re-applies the type-based defaults. A reference
   /// reruns analyzePass2Ref, so a user-set type keeps only the statistics update and clearing it
   /// restores the primary key defaults.
   /// </summary>
   public virtual void columnTypeChanged(MdColumn col) {
      if (category != FIELD_CATEGORY_REF) {
         ((MdClassOrInterface) mdClass).getMdDataStore().updateColDefs(
                  getMappingTypeStr(), col);
      }
      else {
         analyzePass2Ref();
      }
   }

   public virtual MdClass getMdClass() {
      return mdClass;
   }

   public virtual MdElement getElement() {
      return element;
   }

   public virtual void setField(Field field) {
      this.field = field;
   }

   public virtual Field getField() {
      return field;
   }

   public virtual String getName() {
      // The name is stored as the "name" attribute of the element, not taken from the wrapper
      // field, so it exists even when no wrapper is attached.
      return element.getAttributeValue(FIELD_NAME);
   }

   public virtual void setName(String name) {
      element.setAttribute(FIELD_NAME, name);
   }

   /** The fully qualified name. */
   public virtual String getQName() {
      // Example: class "a.b.Order" with field "lines" gives "a.b.Order.lines". getMiniQName gives
      // "Order.lines". getShortQName gives plain "lines" unless the class has a persistent
      // superclass, where the class prefix tells inherited fields apart.
      return ((MdClassOrInterface) mdClass).getQName() + "." + getName();
   }

   public virtual String getMiniQName() {
      return mdClass.getName() + "." + getName();
   }

   public virtual String getShortQName() {
      if (mdClass.getPcSuperclassMdClass() == null) {
         return getName();
      }
      else {
         return mdClass.getName() + "." + getName();
      }
   }

   public virtual String getTypeStr() {
      return typeStr;
   }

   public virtual String getTypeAndName() {
      return typeStr + " " + getName();
   }

   /// <summary>
   /// Adds generic arguments to shortTypeStr for containers and maps, with java.lang. removed.
   /// Example: a List of java.lang.String shows as shortTypeStr + "&lt;String&gt;". A map shows
   /// both arguments only when the key and value types are both known.
   /// </summary>
   public virtual String getGenericTypeStr() {
      if (field == null) {
         return shortTypeStr;
      } 
      else if (category == FIELD_CATEGORY_CONTAINER) {
         Class gt = MetaDataUtils.getGenericElementType(field);
         if (gt == null) {
            return shortTypeStr;
         }
         return shortTypeStr + '<' + removeJavaLang(gt.getName()) + '>';
      } else if (category == FIELD_CATEGORY_MAP) {
         // May or may not be a Map. Check if key type exists.
         Class gkt = MetaDataUtils.getGenericKeyType(field);
         if (gkt == null) {
            return shortTypeStr;
         }
         Class gvt = MetaDataUtils.getGenericValueType(field);
         if (gvt == null) {
            return shortTypeStr;
         }
         return shortTypeStr + '<' + removeJavaLang(gkt.getName()) + ", "
                  + removeJavaLang(gvt.getName()) + '>';
      } 
      else {
         return shortTypeStr;
      }
   }

   /** Remove any leading java.lang. to make the string shorter. */
   private String removeJavaLang(String s) {
      // "java.lang." is 10 characters long, so "java.lang.Integer" becomes "Integer". Other
      // packages, such as java.util, are left untouched.
      return s.StartsWith("java.lang.") ? s.Substring(10) : s;
   }

   /// <summary>
   /// Builds a one-line HTML label of the mini qualified name and the generic type, both escaped so
   /// that generic angle brackets are not read as tags.
   /// </summary>
   public virtual String getMiniClassDef() {
      StringBuilder sb = new StringBuilder();
      sb.Append("<html><b><code>&nbsp;&nbsp;");
      sb.Append(cleanupHTML(getMiniQName()));
      sb.Append("&nbsp;&nbsp;");
      sb.Append(cleanupHTML(getGenericTypeStr()));
      sb.Append("</code></b>");
      sb.Append("</body></html>");
      return sb.ToString();
   }

   /// <summary>
   /// Only '&lt;' and '&gt;' are escaped. Example: "List&lt;Item&gt;" becomes
   /// "List&amp;lt;Item&amp;gt;"; '&amp;' and quotes pass through unchanged. A null argument is not
   /// handled.
   /// </summary>
   public virtual String cleanupHTML(String s) {
      StringBuilder sb = new StringBuilder();
      int numchars = s.Length;
      for (int i = 0; i < numchars; i++) {
         char ch = s[i];
         switch (ch) {
            case '<':
               sb.Append("&lt;");
               break;
            case '>':
               sb.Append("&gt;");
               break;
            default:
               sb.Append(ch);
               break;
         }
      }
      return sb.ToString();
   }

   /// <summary>
   /// The type used to look up column defaults in findCol and columnTypeChanged. Here it equals
   /// typeStr, and subclasses may override it.
   /// </summary>
   public virtual String getMappingTypeStr() {
      return getTypeStr();
   }

   public virtual String getShortTypeStr() {
      return shortTypeStr;
   }

   /// <summary>
   /// Every MdValue built through createMdValue passes through fix, an identity hook here that
   /// subclasses can override to adjust the values they hand out.
   /// </summary>
   public virtual MdValue createMdValue(String text) {
      return fix(new MdValue(text));
   }

   public virtual MdValue fix(MdValue v) {
      return v;
   }

   /**
    * Return the persistence modification type as one of the PM_* constants.
    * This is looked up from the meta data or if it is not set it is worked
    * out from the field type.
    */
   public virtual int getPersistenceModifierInt() {
      // Example: with no attribute, a default-persistent field gives PM_PERSISTENT and any other
      // field gives PM_NONE. "transactional" gives PM_TRANSACTIONAL, and text such as "foo" gives
      // PM_UNKNOWN.
      String pm = getPersistenceModifierStr();
      int persMod;
      if (pm == null) {
         if (isDefaultPersistentField()) {
            persMod = PM_PERSISTENT;
         }
         else {
            persMod = PM_NONE;
         }
      }
      else if (pm.Equals(PM_PERSISTENT_STR)) {
         persMod = PM_PERSISTENT;
      }
      else if (pm.Equals(PM_TRANSACTIONAL_STR)) {
         persMod = PM_TRANSACTIONAL;
      }
      else if (pm.Equals(PM_NONE_STR)) {
         persMod = PM_NONE;
      }
      else {
         persMod = PM_UNKNOWN;
      }
      return persMod;
   }

   /**
    * Set the new persistence modification int value. Note: We want to keep it
    * in the meta data if possible. Ie. don't override the default if its the
    * same as it was already.
    */
   public virtual void setPersistenceModifierInt(int pm) {
      // Drops the attribute when the value equals the default. A default-persistent field set to
      // PM_PERSISTENT, or any other field set to PM_NONE, has the attribute removed. analyze then
      // runs so that the category and column follow the new value.
      String mod = MDStaticUtils.toPersistenceModifierString(pm);
      if (isDefaultPersistentField()) {
         if (pm == PM_PERSISTENT) {
            mod = null;
         }
      } 
      else if (pm == PM_NONE) {
         mod = null;
      }
      XmlUtils.setAttribute(element, PERSISTENCE_MODIFIER, mod);
      analyze();
   }

   public virtual String getPersistenceModifierStr() {
      return element.getAttributeValue(PERSISTENCE_MODIFIER);
   }

   public virtual MdValue getPersistenceModifier() {
      MdValue v = createMdValue(getPersistenceModifierStr());
      v.setPickList(PickLists.PERSISTENCE_MODIFIER);
      v.setDefText("persistent");
      return v;
   }

   public virtual void setPersistenceModifier(MdValue v) {
      // Unlike setPersistenceModifierInt, the text is written as given, even when it matches the
      // default.
      XmlUtils.setAttribute(element, PERSISTENCE_MODIFIER, v.getText());
      analyze();
   }

   public virtual bool isPossiblePrimaryKeyField() {
      return category == FIELD_CATEGORY_SIMPLE;
   }

   /// <summary>
   /// Primary-key status comes from the wrapper field, not from the primary-key attribute, so a
   /// field with no wrapper is never treated as a key.
   /// </summary>
   public virtual bool isPrimaryKeyField() {
      return field != null && field.isPrimaryKeyField();
   }

   public virtual void setIsPrimaryKeyField(bool b) {
      setPrimaryKeyStr(b ? "true" : "false");
   }

   public virtual String getPrimaryKeyStr() {
      return element.getAttributeValue(PRIMARY_KEY);
   }

   public virtual void setPrimaryKeyStr(String s) {
      XmlUtils.setAttribute(element, PRIMARY_KEY, s);
      // Once the field reports itself as a primary key, any auto-set extension is removed;
      // isValidAutoSetField likewise excludes key fields.
      if (isPrimaryKeyField()) {
         setAutoSetStr(null);
      }
   }

   public virtual MdValue getPrimaryKey() {
      MdValue v = createMdValue(getPrimaryKeyStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setPrimaryKey(MdValue v) {
      setPrimaryKeyStr(v.getText());
   }

   public virtual String getNullValueStr() {
      return element.getAttributeValue(NULL_VALUE);
   }

   public virtual void setNullValueStr(String s) {
      XmlUtils.setAttribute(element, NULL_VALUE, s);
   }

   public virtual MdValue getNullValue() {
      MdValue v = createMdValue(getNullValueStr());
      v.setPickList(PickLists.NULL_VALUE);
      v.setDefText("default");
      return v;
   }

   public virtual void setNullValue(MdValue v) {
      setNullValueStr(v.getText());
   }

   public virtual String getDefaultFetchGroupStr() {
      return element.getAttributeValue(DEFAULT_FETCH_GROUP);
   }

   /// <summary>
   /// The default text shows whether the field type is in the default fetch group by default.
   /// "maybe" is shown when no wrapper exists to decide from.
   /// </summary>
   public virtual MdValue getDefaultFetchGroup() {
      MdValue v = createMdValue(getDefaultFetchGroupStr());
      v.setPickList(PickLists.BOOLEAN);
      String tmp;
      if (field != null) {
         tmp = isDFGFieldByDefault() ? "true" : "false";
      } else {
         tmp = "maybe";
      }
      v.setDefText(tmp);
      return v;
   }

   public virtual bool isDefaultPersistentField() {
      // With no wrapper the field counts as persistent by default. Otherwise the project decides
      // from the datastore name and the field.
      return field == null ? true : ((MdClassOrInterface) mdClass).getMdProject()
               .isDefaultPersistentField(((MdClassOrInterface) mdClass).getMdDataStore().getName(), field);
   }

   public virtual bool isDFGFieldByDefault() {
      return field == null ? false : mdClass.getMdutils().isDefaultFetchGroupType(field.getType());
   }

   public virtual void setDefaultFetchGroup(MdValue v) {
      setDefaultFetchGroupStr(v.getText());
   }

   public virtual void setDefaultFetchGroupStr(String s) {
      XmlUtils.setAttribute(element, DEFAULT_FETCH_GROUP, s);
   }

   public virtual void setIndexed(String aString) {
      XmlUtils.setAttribute(element, INDEX, aString);
   }

   public virtual String getIndex() {
      return element.getAttributeValue(INDEX);
   }

   /// <summary>
   /// True when isAlwaysEmbedded or isDefaultEmbedded holds; the string tmp only carries that
   /// result to the final test.
   /// </summary>
   public virtual bool isEmbedded() {
      String tmp;
      if (isAlwaysEmbedded()) {
         tmp = "true";
      } else if (isDefaultEmbedded()) {
         tmp = "true";
      } else {
         tmp = null;
      }
      return tmp != null && tmp.Equals("true");
   }

   public virtual List getEmbeddedFields() {
      return embeddedFields;
   }

   /** Is this field an embedded ref? */
   public virtual bool isEmbeddedRef() {
      // An embedded reference is either an embedded REF field or any field whose referenced class
      // is a struct, whatever its category.
      return (isEmbedded() && category == FIELD_CATEGORY_REF) ||
         (getRefClass() != null && getRefClass().getCls() != null && 
             getRefClass().getCls().IsStruct());
   }

   public virtual bool isDefaultEmbedded() {
      return fieldType == null ? false : ((MdClassOrInterface) mdClass).getMdProject().isEmbeddedField(fieldType);
   }

   public virtual bool isAlwaysEmbedded() {
      // Example: an int[] field is always embedded. Arrays of other component types depend on the
      // project's isEmbeddedField check.
      return category == FIELD_CATEGORY_ARRAY && getFieldType().getComponentType().isPrimitive();
   }

   public virtual bool isValidAutoSetField() {
      // Only simple non-key fields of type java.util.Date, int, short or byte may be auto-set.
      return category == FIELD_CATEGORY_SIMPLE && !isPrimaryKeyField()
               && (isJavaUtilDate() || isNumericAutoSetType());
   }

   public virtual bool isJavaUtilDate() {
      return typeStr == null ? false : typeStr.Equals("java.util.Date");
   }

   public virtual bool isNumericAutoSetType() {
      return typeStr == null ? false : (typeStr.Equals("int") || typeStr.Equals("short") || typeStr.Equals("byte"));
   }

   public virtual bool isAutoSetCreated() {
      String str = getAutoSetStr();
      return str != null && (str.Equals(CREATED) || str.Equals(BOTH));
   }

   /// <summary>
   /// Example: turning created on when the value is "modified" gives "both", and turning it off
   /// from "both" gives "modified". Turning it off from "created" clears the extension. A call that
   /// changes nothing returns early.
   /// </summary>
   public virtual void setAutoSetCreated(bool on) {
      if (on == isAutoSetCreated()) {
         return;
      }
      String str = getAutoSetStr();
      if (on) {
         if (MODIFIED.Equals(str)) {
            str = BOTH;
         } else {
            str = CREATED;
         }
      } else {
         if (BOTH.Equals(str)) {
            str = MODIFIED;
         } else {
            str = null;
         }
      }
      setAutoSetStr(str);
   }

   public virtual bool isAutoSetModified() {
      String str = getAutoSetStr();
      return str != null && (str.Equals(MODIFIED) || str.Equals(BOTH));
   }

   public virtual void setAutoSetModified(bool on) {
      // The mirror of setAutoSetCreated: "created" plus modified gives "both", and removing
      // modified from "both" leaves "created".
      if (on == isAutoSetModified()) {
         return;
      }
      String str = getAutoSetStr();
      if (on) {
         if (CREATED.Equals(str)) {
            str = BOTH;
         } else {
            str = MODIFIED;
         }
      } else {
         if (BOTH.Equals(str)) {
            str = CREATED;
         } else {
            str = null;
         }
      }
      setAutoSetStr(str);
   }

   public virtual String getAutoSetStr() {
      // Auto-set is stored as a vendor extension on the field element, keyed by AUTO_SET.
      return XmlUtils.getExtension(element, AUTO_SET);
   }

   public virtual void setAutoSetStr(String s) {
      XmlUtils.setExtension(element, AUTO_SET, s);
   }

   public virtual MdValue getAutoSet() {
      MdValue v = createMdValue(getAutoSetStr());
      v.setPickList(PickLists.AUTOSET);
      v.setDefText("no");
      return v;
   }

   public virtual void setAutoSet(MdValue v) {
      setAutoSetStr(v.getText());
   }

   public virtual MdValue getNullIfNotFound() {
      MdValue v = createMdValue(XmlUtils.getExtension(element, NULL_IF_NOT_FOUND));
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setNullIfNotFound(MdValue v) {
      XmlUtils.setExtension(element, NULL_IF_NOT_FOUND, v.getText());
   }

   public virtual String getDependentStr() {
      return XmlUtils.getExtension(element, DEPENDENT);
   }

   public virtual bool getDependentBool() {
      // Only the exact text "true" counts; a missing extension or any other text is false.
      // getKeysDependentBool below follows the same rule.
      String str = getDependentStr();
      return str != null && str.Equals("true");
   }

   public virtual MdValue getDependent() {
      MdValue v = createMdValue(getDependentStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setDependent(MdValue v) {
      setDependentStr(v.getText());
   }

   public virtual void setDependentStr(String s) {
      XmlUtils.setExtension(element, DEPENDENT, s);
   }

   public virtual String getKeysDependentStr() {
      return XmlUtils.getExtension(element, KEYS_DEPENDENT);
   }

   public virtual bool getKeysDependentBool() {
      String str = getKeysDependentStr();
      return str != null && str.Equals("true");
   }

   public virtual MdValue getKeysDependent() {
      MdValue v = createMdValue(getKeysDependentStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setKeysDependent(MdValue v) {
      setKeysDependentStr(v.getText());
   }

   public virtual void setKeysDependentStr(String s) {
      XmlUtils.setExtension(element, KEYS_DEPENDENT, s);
   }

   public virtual String getColElementTypeStrRaw() {
      // The raw type comes from the wrapper field, so this requires a wrapper. The non-raw variant
      // falls back to the generic element type.
      return field.getCollectionItemType();
   }

   public virtual String getColElementTypeStr() {
      // Explicit metadata wins. Only when it is absent is the generic argument of the field's type
      // used, for example the element type of a generic List.
      String s = getColElementTypeStrRaw();
      if (field != null && s == null) {
         Class gt = MetaDataUtils.getGenericElementType(field);
         if (gt != null) {
            s = gt.getName();
         }
      }
      return s;
   }

   public virtual String getArrayElementTypeStr() {
      if (field == null) {
         return null;
      }
      Class ct = field.getType().getComponentType();
      return ct == null ? null : ct.getName();
   }

   public virtual MdValue getColElementType() {
      String s = getColElementTypeStrRaw();
      // A generic element type switches the value to MdGenericValue so that the editor can show
      // the type argument alongside the explicit setting.
      Class gt = field != null ? MetaDataUtils.getGenericElementType(field) : null;
      if (gt == null) {
         return new MdElementValue(s, ((MdClassOrInterface) mdClass).getMdPackage());
      }
      return new MdGenericValue(s, ((MdClassOrInterface) mdClass).getMdPackage(), gt);
   }

   public virtual void setColElementType(MdValue v) {
      // Changing the element type clears the collection inverse, since that inverse named a field
      // on the old element class.
      field.setCollectionItemType(v.getText());
      setColInverseStr(null);
      if (getColElementTypeMdClass() == null) {
         // should never be on for non reference values
         setDependentStr(null);
      }
   }

   public virtual MdClass getColElementTypeMdClass() {
      String s = getColElementTypeStr();
      // Resolution goes through the owning class's findClass, while getColInverse and getKeyClass
      // go through the package.
      return s == null ? null : getMdClass().findClass(s);
   }

   public virtual MdClass getElementTypeMdClass() {
      String s = getElementTypeStr();
      return s == null ? null : getMdClass().findClass(s);
   }

   public virtual String getColEmbeddedElementStr() {
      return XmlUtils.getAttribute(element, COLLECTION, EMBEDDED_ELEMENT);
   }

   public virtual void setColEmbeddedElementStr(String s) {
      XmlUtils.setAttribute(element, COLLECTION, EMBEDDED_ELEMENT, s);
   }

   public virtual MdValue getColEmbeddedElement() {
      MdValue v = createMdValue(getColEmbeddedElementStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setColEmbeddedElement(MdValue v) {
      setColEmbeddedElementStr(v.getText());
   }

   public virtual String getKeyQType() {
      String key = getKeyTypeStr();
      // Example: key "Item" in package "a.b" gives "a.b.Item". A name containing a dot, or null,
      // is returned unchanged.
      return key == null || key.IndexOf('.') >= 0 ? key : ((MdClassOrInterface) getMdClass()).getMdPackage().getName()
               + '.' + key;
   }

   public virtual String getKeyTypeStrRaw() {
      return field.getMapKeyType();
   }

   public virtual String getKeyTypeStr() {
      String s = getKeyTypeStrRaw();
      if (field != null && s == null) {
         Class gkt = MetaDataUtils.getGenericKeyType(field);
         if (gkt != null) {
            s = gkt.getName();
         }
      }
      return s;
   }

   public virtual MdValue getKeyType() {
      String s = getKeyTypeStrRaw();
      Class gkt = field != null ? MetaDataUtils.getGenericKeyType(field) : null;
      if (gkt == null) {
         return new MdElementValue(s, ((MdClassOrInterface) mdClass).getMdPackage());
      }
      return new MdGenericValue(s, ((MdClassOrInterface) mdClass).getMdPackage(), gkt);
   }

   public virtual void setKeyType(MdValue v) {
      field.setMapKeyType(v.getText());
   }

   public virtual String getEmbeddedKeyStr() {
      return XmlUtils.getAttribute(element, MAP, EMBEDDED_KEY);
   }

   public virtual void setEmbeddedKeyStr(String s) {
      XmlUtils.setAttribute(element, MAP, EMBEDDED_KEY, s);
   }

   public virtual MdValue getEmbeddedKey() {
      MdValue v = createMdValue(getEmbeddedKeyStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setEmbeddedKey(MdValue v) {
      setEmbeddedKeyStr(v.getText());
   }

   public virtual String getValueTypeStrRaw() {
      return field.getMapValueType();
   }

   public virtual String getValueTypeStr() {
      String s = getValueTypeStrRaw();
      if ( field != null && s == null) {
         Class gvt = MetaDataUtils.getGenericValueType(field);
         if (gvt != null) {
            s = gvt.getName();
         }
      }
      return s;
   }

   public virtual MdValue getValueType() {
      String s = getValueTypeStrRaw();
      Class gvt = field != null ? MetaDataUtils.getGenericValueType(field) : null;
      if (gvt == null) {
         return new MdElementValue(s, ((MdClassOrInterface) mdClass).getMdPackage());
      }
      return new MdGenericValue(s, ((MdClassOrInterface) mdClass).getMdPackage(), gvt);
   }

   public virtual void setValueTypeStr(String s)
   {
      // Writes the value-type attribute on the map child element, whereas setValueType below
      // writes through the wrapper field.
      XmlUtils.setAttribute(element, MAP, MAP_VALUE_TYPE, s);
   }

   public virtual void setValueType(MdValue v) {
      field.setMapValueType(v.getText());
   }

   public virtual String getEmbeddedValueStr() {
      return XmlUtils.getAttribute(element, MAP, EMBEDDED_VALUE);
   }

   public virtual void setEmbeddedValueStr(String s) {
      XmlUtils.setAttribute(element, MAP, EMBEDDED_VALUE, s);
   }

   public virtual MdValue getEmbeddedValue() {
      MdValue v = createMdValue(getEmbeddedValueStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setEmbeddedValue(MdValue v) {
      setEmbeddedValueStr(v.getText());
   }

   public virtual String getArrayEmbeddedElementStr() {
      return XmlUtils.getAttribute(element, ARRAY, EMBEDDED_ELEMENT);
   }

   public virtual void setArrayEmbeddedElementStr(String s) {
      XmlUtils.setAttribute(element, ARRAY, EMBEDDED_ELEMENT, s);
   }

   public virtual MdValue getArrayEmbeddedElement() {
      MdValue v = createMdValue(getArrayEmbeddedElementStr());
      v.setPickList(PickLists.BOOLEAN);
      v.setDefText("false");
      return v;
   }

   public virtual void setArrayEmbeddedElement(MdValue v) {
      setArrayEmbeddedElementStr(v.getText());
   }

   public virtual bool getColOrderedDefault() {
      // A container whose type is a List is ordered by default; other containers and arrays are
      // not.
      return (category == FIELD_CATEGORY_CONTAINER && fieldType != null && fieldType.IsList());
   }

   public virtual bool getColOrderedBool() {
      String str = getColOrderedStr();
      // An explicit extension overrides the default; for example "false" on a List field gives
      // false.
      return str == null ? getColOrderedDefault() : str.Equals("true");
   }

   public virtual String getColOrderedStr() {
      return XmlUtils.getExtension(element, COLLECTION, ORDERED);
   }

   public virtual String getArrayOrderedStr() {
      return XmlUtils.getExtension(element, ARRAY, ORDERED);
   }

   public virtual void setColOrderedStr(String s) {
      XmlUtils.setExtension(element, COLLECTION, ORDERED, s);
   }

   public virtual void setArrayOrderedStr(String s) {
      XmlUtils.setExtension(element, ARRAY, ORDERED, s);
   }

   public virtual void setOrderedStr(String s) {
      // Categories other than container and array are ignored; getOrderedStr returns null for
      // them.
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColOrderedStr(s);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayOrderedStr(s);
            break;
      }
   }

   public virtual String getOrderedStr() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColOrderedStr();
         case FIELD_CATEGORY_ARRAY:
            return getArrayOrderedStr();
         default:
            return null;
      }
   }

   private MdValue getColOrdered() {
      MdValue v = createMdValue(getColOrderedStr());
      bool isDefaultTrue = getColOrderedDefault();
      // The default text follows getColOrderedDefault, and the pick list becomes PickLists.FALSE
      // when the default is false.
      v.setPickList(isDefaultTrue ? PickLists.BOOLEAN : PickLists.FALSE);
      v.setDefText(isDefaultTrue ? "true" : "false");
      return v;
   }

   private void setColOrdered(MdValue v) {
      setColOrderedStr(v.getText());
   }

   public virtual String getColInverseStr() {
      return XmlUtils.getExtension(element, COLLECTION, INVERSE);
   }

   public virtual void setColInverseStr(String s) {
      XmlUtils.setExtension(element, COLLECTION, INVERSE, s);
   }

   public virtual void setInverseStr(String s) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColInverseStr(s);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayInverseStr(s);
            break;
      }
   }

   public virtual void setArrayInverseStr(String s) {
      XmlUtils.setExtension(element, ARRAY, INVERSE, s);
   }

   private MdValue getColInverse() {
      String s = getColElementTypeStr();
      // Inverse candidates come from the element class found through the package, and our
      // qualified class name is passed so the value can check fields that point back.
      return new MdFieldValue(getColInverseStr(), s != null ? ((MdClassOrInterface) mdClass).getMdPackage().findClass(s)
               : null, ((MdClassOrInterface) mdClass).getQName(), true);
   }

   private void setColInverse(MdValue v) {
      setColInverseStr(v.getText());
   }

   public virtual MdValue getInverseOneToMany() {
      // The pick list starts with "{auto}", followed by every reference field on the element class
      // that can act as the inverse.
      MdValue v = new MdValue(getInverseStr());
      List list = new ArrayList(10);
      list.add("{auto}");
      Iterator i = getPossibleOneToManyInverseFields().iterator();
      while (i.hasNext()) {
         MdField inverseField = (MdField) i.next();
         list.add(inverseField.getName());
      }
      v.setPickList(list);
      return v;
   }

   /**
    * Get a list of non embedded reference field on the type we are a
    * collection/array of or to that point to us and haven't been used in
    * another 1:M.
    */
   public virtual List getPossibleOneToManyInverseFields() {
      // Walks the element class and each persistent superclass, and keeps non-embedded REF fields
      // that point to our class. A field already claimed by another collection is excluded, unless
      // this field is the one that claimed it.
      ArrayList rv = new ArrayList();
      MdClass m = getMdClass();
      for (MdClass c = getElementTypeMdClass(); c != null; c = c.getPcSuperclassMdClass()) {
         List l = c.getFieldList();
         int n = l.size();
         for (int j = 0; j < n; j++) {
            MdField rf = (MdField) l.get(j);
            if (rf.getCategory() == FIELD_CATEGORY_REF && rf.getRefClass() == m
                     && !rf.isEmbeddedRef()) {
               MdField a = rf.getFieldWeAreInverseFor();
               if (a == null || a == this) {
                  rv.add(rf);
               }
            }
         }
      }
      return rv;
   }

   /// <summary>
   /// Both overloads write the inverse on the collection or array child, depending on category;
   /// other categories are ignored.
   /// </summary>
   public virtual void setInverseOneToMany(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColInverse(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayInverse(v);
            break;
      }
   }

   public virtual void setInverseOneToMany(String v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColInverseStr(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayInverseStr(v);
            break;
      }
   }

   /// <summary>
   /// Uses the element class name when it resolves, then the raw element type string, and finally
   /// the placeholder "element-type".
   /// </summary>
   public virtual String getColInverseOneToManyLabel() {
      String n;
      MdClass c = getElementTypeMdClass();
      if (c != null) {
         n = c.getName();
      } else {
         n = getElementTypeStr();
         if (n == null)
            n = "element-type";
      }
      return "Reference field on " + n + " to use to complete the collection";
   }

   public virtual String getOtherSideOfManyToManyLabel() {
      MdClass c = getElementTypeMdClass();
      String n = c != null ? c.getName() : getElementTypeStr();
      return "Collection field on " + n + " side of the many-to-many";
   }

   /**
    * This is the collection field on the other side of a many-to-many. It
    * may be unset if we just used findCollectionFieldWithInverse to find
    * it.
    */
   public virtual MdValue getOtherSideOfManyToMany() {
      // Falls back to the collection that names this field as its inverse, so the other side shows
      // even when the link is stored on that side.
      String s = getColInverseStr();
      if (s == null) {
         MdField otherSideField = findCollectionFieldWithInverse();
         s = otherSideField != null ? otherSideField.getName() : null;
      }
      String elementTypeStr = getColElementTypeStr();
      return new MdFieldValue(s, elementTypeStr != null ? ((MdClassOrInterface) mdClass).getMdPackage().findClass(
               elementTypeStr) : null, ((MdClassOrInterface) mdClass).getQName(), true);
   }

   public virtual void setOtherSideOfManyToMany(MdValue v) {
      String s = v.getText();
      if (getColInverseStr() != null) {
         // Direction 1 (inverse field is set) We want to set the
         // collection inverse field property to this field name.
         setColInverseStr(s);
      }
      else {
         // Direction 2 (the other collection's inverse field is set to us).
         // We want the other collection's inverse field to be removed and
         // this collections inverse field to be set to the name specified.
         //
         // Note: This can cause the old inverse field to be unset if it
         // points to us. We can't have it pointing to us if it is on
         // another collection.

         // Get the mdclass and field named by this value stuff
         MdClass c = getColElementTypeMdClass();
         MdField newField = c != null ? c.findField(s) : null;
         // The veto is raised before anything is changed, so an unknown field name leaves both
         // sides as they were.
         if (newField == null) {
            throw new MdVetoException("Field '" + s + "' not found " + "on "
                     + (c != null ? c.getName() : "element-type"));
         }

         // find the other field and sever the link with it
         MdField oldField = findCollectionFieldWithInverse();
         if (oldField != null) {
            oldField.setColInverseStr(null);
         }

         // set the inverse on the collection field in the new field
         newField.setColInverseStr(getName());
      }
   }

   /// <summary>
   /// Resolves the collection inverse to the actual field on the element class. It returns null
   /// when the element type, its class or the inverse name is missing.
   /// </summary>
   private MdField getColInverseField() {
      String s = getColElementTypeStr();
      if (s == null)
         return null;
      MdClass c = mdClass.findClass(s);
      if (c == null)
         return null;
      s = getColInverseStr();
      return s == null ? null : c.findField(s);
   }

   /// <summary>
   /// Same lookup for arrays, using the array component type as the element class.
   /// </summary>
   private MdField getArrayInverseField() {
      String s = getArrayElementTypeStr();
      if (s == null)
         return null;
      MdClass c = mdClass.findClass(s);
      if (c == null)
         return null;
      s = getArrayInverseStr();
      return s == null ? null : c.findField(s);
   }

   public virtual String getInverseJdbcIndexStr() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColInverseJdbcIndexStr();
         case FIELD_CATEGORY_ARRAY:
            return getArrayInverseJdbcIndexStr();
         default:
            return null;
      }
   }

   public virtual void setInverseJdbcIndexStr(String s) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColInverseJdbcIndexStr(s);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayInverseJdbcIndexStr(s);
            break;
      }
   }

   public virtual String getColInverseJdbcIndexStr() {
      // The JDBC index setting sits three levels deep: the collection child, then its inverse
      // extension, then an INVERSE_COL extension below that.
      return XmlUtils.getExtension(element, COLLECTION, INVERSE, INVERSE_COL);
   }

   public virtual String getArrayInverseJdbcIndexStr() {
      return XmlUtils.getExtension(element, ARRAY, INVERSE, INVERSE_COL);
   }

   public virtual void setArrayInverseJdbcIndexStr(String s) {
      XmlUtils.setExtension(element, ARRAY, INVERSE, INVERSE_COL, s);
   }

   public virtual void setColInverseJdbcIndexStr(String s) {
      XmlUtils.setExtension(element, COLLECTION, INVERSE, INVERSE_COL, s);
   }

   public virtual MdValue getColInverseJdbcIndex() {
      // Free text is allowed. The default "{auto}" is shown when no column name is set.
      MdValue v = new MdValue(getColInverseJdbcIndexStr());
      v.setPickList(PickLists.NO);
      v.setDefText("{auto}");
      v.setOnlyFromPickList(false);
      return v;
   }

   public virtual void setColInverseJdbcIndex(MdValue v) {
      setColInverseJdbcIndexStr(v.getText());
   }

   /// <summary>
   /// For a many-to-many this reads the index from whichever side holds the inverse: our own
   /// extension when set, otherwise the other collection's. It returns null when neither side holds
   /// one.
   /// </summary>
   public virtual MdValue getColInverseJdbcIndexMM() {
      if (getColInverseStr() != null)
         return getColInverseJdbcIndex();
      MdField f = getFieldWeAreInverseFor();
      return f != null ? f.getColInverseJdbcIndex() : null;
   }

   public virtual void setColInverseJdbcIndexMM(MdValue v) {
      if (getColInverseStr() != null) {
         // Direction 1 (inverse field is set) We want to set the
         // collection inverse field property to this field name.
         setColInverseJdbcIndex(v);
      }
      else {
         MdField f = getFieldWeAreInverseFor();
         if (f != null)
            f.setColInverseJdbcIndex(v);
      }
   }

   public virtual String getJdbcColLinkTableNameStr() {
      return XmlUtils.getExtension(element, COLLECTION, JDBC_POLICY, JDBC_LINK_TABLE_NAME);
   }

   public virtual MdValue getJdbcColLinkTableName() {
      MdValue v = createMdValue(getJdbcColLinkTableNameStr());
      // The default text is the link table name from the JDBC metadata. When database metadata is
      // available, entry is limited to existing table names, matched without case and flagged with
      // a warning otherwise.
      v.setDefText(linkTable != null ? linkTable.name : null);
      v.setOnlyFromPickList(false);
      if (MdClass.getDatabaseMetaData() != null) {
         v.setCaseSensitive(false);
         v.setWarningOnError(true);
         v.setOnlyFromPickList(true);
         v.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
      }
      return v;
   }

   public virtual MdElement getLinkTableElement() {
      // The link table policy extension is looked for on the field element first, then under the
      // collection child; null when neither has it.
      MdElement e = XmlUtils.findExtension(element, JDBC_POLICY);
      if (e == null) {
         e = (MdElement) element.getChild(COLLECTION);
         if (e != null) {
            e = XmlUtils.findExtension(e, JDBC_POLICY);
         }
      }
      return e;
   }

   public virtual void setJdbcColLinkTableName(MdValue v) {
      XmlUtils.setExtension(element, COLLECTION, JDBC_POLICY, JDBC_LINK_TABLE_NAME, v.getText());
   }

   public virtual MdValue getArrayOrdered() {
      MdValue v = createMdValue(getArrayOrderedStr());
      v.setPickList(PickLists.BOOLEAN);
      // Arrays default to ordered "true", unlike collections, whose default depends on whether the
      // type is a List.
      v.setDefText("true");
      return v;
   }

   public virtual void setArrayOrdered(MdValue v) {
      setArrayOrderedStr(v.getText());
   }

   public virtual String getArrayInverseStr() {
      return XmlUtils.getExtension(element, ARRAY, INVERSE);
   }

   public virtual MdValue getArrayInverse() {
      String s = getArrayElementTypeStr();
      return new MdFieldValue(getArrayInverseStr(), s != null ? ((MdClassOrInterface) mdClass).getMdPackage().findClass(s)
               : null, ((MdClassOrInterface) mdClass).getQName(), true);
   }

   public virtual void setArrayInverse(MdValue v) {
      setArrayInverseStr(v.getText());
   }

   public virtual MdValue getArrayInverseJdbcIndex() {
      MdValue v = new MdValue(getArrayInverseJdbcIndexStr());
      v.setPickList(PickLists.NO);
      v.setDefText("{auto}");
      v.setOnlyFromPickList(false);
      return v;
   }

   public virtual void setArrayInverseJdbcIndex(MdValue v) {
      setArrayInverseJdbcIndexStr(v.getText());
   }

   public virtual String getJdbcArrayLinkTableNameStr() {
      return XmlUtils.getExtension(element, ARRAY, JDBC_POLICY, JDBC_LINK_TABLE_NAME);
   }

   public virtual MdValue getJdbcArrayLinkTableName() {
      MdValue v = createMdValue(getJdbcArrayLinkTableNameStr());
      v.setDefText(linkTable != null ? linkTable.name : null);
      v.setOnlyFromPickList(false);
      if (MdClass.getDatabaseMetaData() != null) {
         v.setCaseSensitive(false);
         v.setWarningOnError(true);
         v.setOnlyFromPickList(true);
         v.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
      }
      return v;
   }

   public virtual void setJdbcArrayLinkTableName(MdValue v) {
      XmlUtils.setExtension(element, ARRAY, JDBC_POLICY, JDBC_LINK_TABLE_NAME, v.getText());
   }

   public virtual String getJdbcMapLinkTableNameStr() {
      return XmlUtils.getExtension(element, MAP, JDBC_POLICY, JDBC_LINK_TABLE_NAME);
   }

   public virtual MdValue getJdbcMapLinkTableName() {
      MdValue v = createMdValue(getJdbcMapLinkTableNameStr());
      v.setDefText(linkTable != null ? linkTable.name : null);
      v.setOnlyFromPickList(false);
      if (MdClass.getDatabaseMetaData() != null) {
         v.setCaseSensitive(false);
         v.setWarningOnError(true);
         v.setOnlyFromPickList(true);
         v.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
      }
      return v;
   }

   public virtual void setJdbcMapLinkTableName(MdValue v) {
      XmlUtils.setExtension(element, MAP, JDBC_POLICY, JDBC_LINK_TABLE_NAME, v.getText());
   }

   public virtual void setJdbcUseJoin(MdValue v) {
      setJdbcUseJoinStr(v.getText());
   }

   public virtual void setJdbcUseJoinStr(String s) {
      XmlUtils.setExtension(element, JDBC_USE_JOIN, s);
   }

   public virtual String getJdbcUseJoinStr() {
      return XmlUtils.getExtension(element, JDBC_USE_JOIN);
   }

   public virtual MdValue getJdbcUseJoin() {
      // Default join for a reference: "outer" when it is in the default fetch group, "no" when the
      // referenced class is unknown, otherwise the referenced class's setting, or "outer" when
      // that is unset. Every other category defaults to "no".
      MdValue v = createMdValue(getJdbcUseJoinStr());
      v.setPickList(PickLists.JDBC_USE_JOIN);
      String s;
      if (category == FIELD_CATEGORY_REF) {
         // If the ref is in the default fetch group use outer join by default,
         // otherwise use the default for the referenced class.
         String df = getDefaultFetchGroupStr();
         if (df != null && df.Equals("true")) {
            s = "outer";
         } else if (refClass == null) {
            s = "no";
         } else {
            s = refClass.getJdbcUseJoinStr();
            if (s == null) {
               s = "outer";
            }
         }
      } else {
         s = "no";
      }
      v.setDefText(s);
      return v;
   }

   public virtual MdValue getFetchGroup() {
      MdValue v = createMdValue(XmlUtils.getExtension(element, FETCH_GROUP));
      // The pick list holds the names of the owning class's fetch groups, in list order.
      List fgs = mdClass.getFetchGroupList();
      int n = fgs.size();
      ArrayList names = new ArrayList(n);
      for (int i = 0; i < n; i++) {
         MdFetchGroup fg = (MdFetchGroup) fgs.get(i);
         names.add(fg.getName());
      }
      v.setPickList(names);
      return v;
   }

   public virtual void setFetchGroup(MdValue v) {
      setFetchGroupStr(v.getText());
   }

   public virtual void setFetchGroupStr(String s) {
      XmlUtils.setExtension(element, FETCH_GROUP, s);
   }

   public virtual String getJdbcConstraintStr() {
      return XmlUtils.getExtension(element, JDBC_CONSTRAINT);
   }

   public virtual MdValue getJdbcConstraint() {
      // Free text is allowed, with "auto" shown when no constraint name is set.
      MdValue v = createMdValue(getJdbcConstraintStr());
      v.setPickList(PickLists.NO);
      v.setDefText("auto");
      v.setOnlyFromPickList(false);
      return v;
   }

   public virtual void setJdbcConstraint(MdValue v) {
      setJdbcConstraintStr(v.getText());
   }

   public virtual void setJdbcConstraintStr(String s) {
      XmlUtils.setExtension(element, JDBC_CONSTRAINT, s);
   }

   /** Order fields so that primary fields go to the top of the Pk Fields List. */
   public virtual int compareTo(object o) {
      // Primary key fields sort first. Then a null name sorts before any named field, and names
      // compare ordinally. Example: a key field "z" sorts before a non-key field "a".
      MdField a = (MdField) o;
      if (isPrimaryKeyField()) {
         if (!a.isPrimaryKeyField()) {
            return -1;
         }
      } else {
         if (a.isPrimaryKeyField()) {
            return 1;
         }
      }

      //the MdOptLockingField will have null for a Field, sort them first.
      String thisName = getName(), otherName = a.getName();
      if (thisName == null) {
         return otherName == null ? 0 : -1;
      } else if (otherName == null) {
         return 1;
      } else {
         return string.CompareOrdinal(thisName, otherName);
      }
   }

   public virtual int getCategory() {
      return category;
   }

   /** Get the category of this field if it were marked as persistent. */
   public virtual int getCategoryWhenPersistent() {
      // Asks the class which category the field would get as persistent, without changing the
      // modifier. It requires a wrapper field.
      return mdClass.getFieldCategory(PM_PERSISTENT, field.getType());
   }

   public virtual String getCategoryStr() {
      // Category 0 shows as "?"; every other value is turned into text by MDStaticUtils.
      return category == FIELD_CATEGORY_UNKNOWN ? "?" : MDStaticUtils.toCategoryString(category);
   }

   /** The possibly qualified type for collection and map fields. */
   public virtual String getElementQType() {
      String s = getElementTypeStr();
      // Qualifies a short element type with the package name, for example "Item" becomes
      // "a.b.Item"; dotted names and null pass through.
      return s == null || s.IndexOf('.') >= 0 ? s : ((MdClassOrInterface) getMdClass()).getMdPackage().getName() + '.'
               + s;
   }

   public virtual String getElementTypeStr() {
      // For maps the element type is the value type; the key type is reached through
      // getKeyTypeStr.
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColElementTypeStr();
         case FIELD_CATEGORY_MAP:
            return getValueTypeStr();
         case FIELD_CATEGORY_ARRAY:
            return getArrayElementTypeStr();
         default:
            return null;
      }
   }

   public virtual MdValue getElementType() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColElementType();
         case FIELD_CATEGORY_MAP:
            return getValueType();
         default:
            return MdValue.NA;
      }
   }

   public virtual void setElementType(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColElementType(v);
            break;
         case FIELD_CATEGORY_MAP:
            setValueType(v);
            break;
      }
   }

   public virtual MdElement getCollectionArrayOrMapElement() {
      // Returns the child element that holds collection, array or map settings, or null when that
      // child is absent or the category has none.
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return (MdElement) element.getChild(COLLECTION);
         case FIELD_CATEGORY_ARRAY:
            return (MdElement) element.getChild(ARRAY);
         case FIELD_CATEGORY_MAP:
            return (MdElement) element.getChild(MAP);
         default:
            return null;
      }
   }

   public virtual MdValue getEmbeddedElement() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColEmbeddedElement();
         case FIELD_CATEGORY_ARRAY:
            return getArrayEmbeddedElement();
         case FIELD_CATEGORY_MAP:
            return getEmbeddedValue();
         default:
            return MdValue.NA;
      }
   }

   public virtual void setEmbeddedElement(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColEmbeddedElement(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayEmbeddedElement(v);
            break;
         case FIELD_CATEGORY_MAP:
            setEmbeddedValue(v);
            break;
      }
   }

   public virtual MdValue getOrdered() {
      // An embedded array has no separate ordering, inverse or link table, so these dispatchers
      // report NA for it.
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColOrdered();
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? MdValue.NA : getArrayOrdered();
         default:
            return MdValue.NA;
      }
   }

   public virtual void setOrdered(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColOrdered(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayOrdered(v);
            break;
      }
   }

   public virtual MdValue getInverse() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColInverse();
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? MdValue.NA : getArrayInverse();
         default:
            return MdValue.NA;
      }
   }

   public virtual MdField getInverseField() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER: {
            MdField inverseField = getColInverseField();
            if (inverseField == null) {
               // A container whose inverse cannot be resolved gets a FakeOne2ManyField wrapping
               // this field, so containers never get null here.
               inverseField = new FakeOne2ManyField(this);
            }
            return inverseField;
         }
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? null : getArrayInverseField();
         default:
            return null;
      }
   }

   public virtual String getInverseStr() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColInverseStr();
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? null : getArrayInverseStr();
         default:
            return null;
      }
   }

   public virtual void setInverse(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColInverse(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayInverse(v);
            break;
      }
   }

   public virtual MdValue getInverseJdbcIndex() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColInverseJdbcIndex();
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? MdValue.NA : getArrayInverseJdbcIndex();
         default:
            return MdValue.NA;
      }
   }

   public virtual void setInverseJdbcIndex(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColInverseJdbcIndex(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayInverseJdbcIndex(v);
            break;
      }
   }

   public virtual String getJdbcLinkTableNameStr() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getJdbcColLinkTableNameStr();
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? null : getJdbcArrayLinkTableNameStr();
         case FIELD_CATEGORY_MAP:
            return getJdbcMapLinkTableNameStr();
         default:
            return null;
      }
   }

   public virtual MdValue getJdbcLinkTableName() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getJdbcColLinkTableName();
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? MdValue.NA : getJdbcArrayLinkTableName();
         case FIELD_CATEGORY_MAP:
            return getJdbcMapLinkTableName();
         default:
            return MdValue.NA;
      }
   }

   public virtual void setJdbcLinkTableName(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setJdbcColLinkTableName(v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setJdbcArrayLinkTableName(v);
            break;
         case FIELD_CATEGORY_MAP:
            setJdbcMapLinkTableName(v);
            break;
      }
   }

   private void checkColDb() {
   }

   /// <summary>
   /// The column accessors are null-safe readers. The setters below need col to exist, which
   /// getColumnName and its siblings show as NA when it does not.
   /// </summary>
   public virtual String getColumnDefName() {
      return col != null ? col.getDefName() : null;
   }

   public virtual String getColumnNameStr() {
      return col != null ? col.getNameStr() : null;
   }

   public virtual MdValue getColumnName() {
      if (col == null)
         return MdValue.NA;
      MdValue v = fix(col.getName());
      if (MdClass.getDatabaseMetaData() != null) {
         v.setCaseSensitive(false);
         v.setWarningOnError(true);
         v.setOnlyFromPickList(true);
         // The pick list is the column names of the class's table: the explicit table name when
         // set, otherwise the default name.
         String n = mdClass.getJdbcTableNameStr();
         if (n == null)
            n = mdClass.getDefTableName();
         v.setPickList(MdClass.getDatabaseMetaData().getAllColumnNames(n));
      }
      return v;
   }

   public virtual void setColumnName(MdValue v) {
      checkColDb();
      col.setName(v);
   }

   public virtual MdValue getJdbcType() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getType());
   }

   public virtual void setJdbcType(MdValue v) {
      checkColDb();
      col.setType(v);
   }

   public virtual MdValue getSqlType() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getSqlType());
   }

   public virtual void setSqlType(MdValue v) {
      checkColDb();
      col.setSqlType(v);
   }

   public virtual String getSqlDDL() {
      // Returns an empty string rather than null when there is no column, so getMappingInfo can
      // append it directly.
      return col != null ? col.getSqlDDL() : "";
   }

   public virtual MdValue getLength() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getLength());
   }

   public virtual void setLength(MdValue v) {
      checkColDb();
      col.setLength(v);
   }

   public virtual MdValue getScale() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getScale());
   }

   public virtual void setScale(MdValue v) {
      checkColDb();
      col.setScale(v);
   }

   public virtual MdValue getConverter() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getJdbcConverter());
   }

   public virtual void setConverter(MdValue v) {
      checkColDb();
      col.setJdbcConverter(v);
   }

   public virtual MdValue getNulls() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getNulls());
   }

   public virtual void setNulls(MdValue v) {
      checkColDb();
      col.setNulls(v);
   }

   public virtual MdValue getShared() {
      if (col == null)
         return MdValue.NA;
      return fix(col.getShared());
   }

   public virtual void setShared(MdValue v) {
      checkColDb();
      col.setShared(v);
   }

   /** Is is a an implicit pk ref (ie mapped to multiple cols). */
   public virtual bool isCompositePkRef() {
      // Looks up the referenced class by typeStr across the project; only REF fields whose class
      // has a composite primary key qualify.
      MdClass c = ((MdClassOrInterface) mdClass).getMdProject().findClass(typeStr);
      return category == FIELD_CATEGORY_REF && c != null && c.isCompositePrimaryKey();
   }

   public virtual MdColumn getCol() {
      return col;
   }

   /**
    * Does this field have an inverse field that it maps it's foreign keys to?
    */
   public virtual bool isForeignKeyCollectionOrArray() {
      // True whenever an inverse name is set for a container, or for a non-embedded array; all
      // other categories give false.
      return getInverseStr() != null;
   }

   /** Get the field for the other side of a 1:M */
   public virtual MdField getFieldWeAreInverseFor() {
      String name = getName();
      MdClass myClass = getMdClass();
      String myType = null;
      if (myClass != null) {
         myType = ((MdClassOrInterface) myClass).getQName();
      }
      MdClass otherClass = null;
      // REF fields look for the other side on the referenced class, containers look on the element
      // class, and any other category returns null.
      if (category == FIELD_CATEGORY_REF) {
         otherClass = getRefClass();
      }
      else if (category == FIELD_CATEGORY_CONTAINER) {
         otherClass = getColElementTypeMdClass();
      }
      MdField rv = null;
      if (otherClass != null && name != null && myType != null) {
         List fl = otherClass.getFieldList();
         // Go backwards through fl as it might be sorted and we will find
         // the most recently added field first (ie. the last candidate
         // not one from a long time ago).
         int i;
         for (i = fl.size() - 1; i >= 0; i--) {
            MdField mdf = (MdField) fl.get(i);
            String inv = mdf.getInverseStr();
            // Besides the name match, the candidate's resolved collection inverse must be this
            // very field, which rules out a same-named field on another class.
            if (inv != null && inv.Equals(name) && this == mdf.getColInverseField()) {
               rv = mdf;
               break;
            }
         }
      }
      return rv;
   }

   public override String ToString() {
      return "Field " + getName();
   }

   public virtual bool isDisplayedForCategory(int cat) {
      // Category 0 acts as "show everything". Embedded fields also appear under the simple and
      // externalized categories.
      if (cat == 0 || cat == category) {
         return true;
      }
      else if (cat == FIELD_CATEGORY_SIMPLE || cat == FIELD_CATEGORY_EXTERNALIZED) {
         return isEmbedded();
      }
      else {
         return false;
      }
   }

   public virtual String getColOrderingStr() {
      return XmlUtils.getExtension(element, COLLECTION, ORDERING);
   }

   public virtual void setColOrderingStr(String s) {
      XmlUtils.setExtension(element, COLLECTION, ORDERING, s);
   }

   public virtual String getArrayOrderingStr() {
      return XmlUtils.getExtension(element, ARRAY, ORDERING);
   }

   public virtual void setArrayOrderingStr(String s) {
      XmlUtils.setExtension(element, ARRAY, ORDERING, s);
   }

   public virtual void setOrderingStr(String s) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setColOrderingStr(s);
            break;
         case FIELD_CATEGORY_ARRAY:
            setArrayOrderingStr(s);
            break;
      }
   }

   /// <summary>
   /// Returns an empty string for categories with no ordering, whereas getOrderedStr returns null
   /// for them.
   /// </summary>
   public virtual String getOrderingStr() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getColOrderingStr();
         case FIELD_CATEGORY_ARRAY:
            return getArrayOrderingStr();
         default:
            return "";
      }
   }

   public virtual MdValue getOrdering() {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            return getOrdering(COLLECTION);
         case FIELD_CATEGORY_ARRAY:
            return isEmbedded() ? MdValue.NA : getOrdering(ARRAY);
         default:
            return MdValue.NA;
      }
   }

   public virtual void setOrdering(MdValue v) {
      switch (category) {
         case FIELD_CATEGORY_CONTAINER:
            setOrdering(COLLECTION, v);
            break;
         case FIELD_CATEGORY_ARRAY:
            setOrdering(ARRAY, v);
            break;
      }
   }

   private MdValue getOrdering(String nested) {
      MdValue v = createMdValue(XmlUtils.getExtension(element, nested, ORDERING));
      // Combines the current ordered value (def) with its default (defdef). When either is true,
      // the default text describes list-index order and a set true value shows in red. Otherwise
      // the text is "{none}" and free text is allowed.
      MdValue mdo = getOrdered();
      bool def = mdo.getBool();
      bool defdef = mdo.getDefBool();
      bool ordered = mdo.getText() != null ? def : defdef;
      if (def || defdef) {
         // ordered uses the explicit value when one is set. Example: explicit false with a true
         // default gives "{none}".
         v.setDefText(ordered ? "{order by index in list}" : "{none}");
         if (def) {
            v.setColor(java.awt.Color.red);
         }
      } else {
         v.setDefText("{none}");
         v.setOnlyFromPickList(false);
      }
      return v;
   }

   /// <summary>
   /// Offers the embedded sub-fields that can act as the null indicator: simple fields, plus
   /// externalized, ref and polyref fields when this field is not an embedded ref. The first field
   /// flagged as indicator wins, and any later flagged ones are cleared while the list is built.
   /// </summary>
   public virtual MdValue getNullIndicatorField() {
      String nullIndField = null;
      ArrayList l = new ArrayList();
      if (embeddedFields != null) {
         Iterator i = embeddedFields.iterator();
         while (i.hasNext()) {
            MdEmbeddedField ef = (MdEmbeddedField) i.next();
            switch (ef.getCategory()) {
               case FIELD_CATEGORY_EXTERNALIZED:
               case FIELD_CATEGORY_POLYREF:
               case FIELD_CATEGORY_REF:
                  if (isEmbeddedRef()) {
                     continue;
                  }
                  break;
               case FIELD_CATEGORY_SIMPLE:
                  break;
               default:
                  continue; // only allow null ind ok cols as null.
            }
            l.add(ef.getName());
            if (ef.isNullIndicator()) {
               if (nullIndField == null) {
                  nullIndField = ef.getName();
               } else {
                  ef.setNullIndicator(false);
               }
            }
         }
      }
      MdValue rv = new MdValue(nullIndField);
      rv.setPickList(l);
      rv.setDefText("");
      rv.setOnlyFromPickList(true);
      return rv;
   }

   public virtual void setNullIndicatorField(MdValue value) {
      String n = value.getText();
      if (embeddedFields != null) {
         Iterator i = embeddedFields.iterator();
         while (i.hasNext()) {
            MdEmbeddedField ef = (MdEmbeddedField) i.next();
            // Exactly the field whose name matches gets the flag and all others are cleared, so an
            // unknown name leaves none set.
            ef.setNullIndicator(ef.getName().Equals(n));
         }
      }
   }

   /** Is this field the null indicator for an embedded ref? */
   public virtual bool isNullIndicator() {
      // The base field is never a null indicator and ignores the setter; embedded sub-fields
      // override both.
      return false;
   }

   public virtual void setNullIndicator(bool nullInd) {
   }

   public virtual String getNullIndicatorFieldLabel() {
      return "This reference (" + getName() + ") is retrieved as null if this field is null in the db";
   }

   private void setOrdering(String nested, MdValue v) {
      XmlUtils.setExtension(element, nested, ORDERING, v.getText());
   }

   /// <summary>
   /// A null metadata clears fmd and jdbcField. The change is passed to embedded sub-fields, and
   /// col's JDBC column is then synced to the first main-table column, or cleared when there is no
   /// JDBC field.
   /// </summary>
   public virtual void setClassMetaData(ClassMetaData classMetaData) {
      if (classMetaData == null) {
         fmd = null;
         jdbcField = null;
      }
      else {
         findFieldMetaData(classMetaData);
      }
      if (isEmbeddedRef() && embeddedFields != null) {
         Iterator i = embeddedFields.iterator();
         while (i.hasNext()) {
            MdEmbeddedField mef = (MdEmbeddedField) i.next();
            mef.setClassMetaData(classMetaData);
         }
      }
      if (col == null) {
      } 
      else if (jdbcField == null) {
         col.setJdbcColumn(null);
      } 
      else if (col != null && jdbcField.mainTableCols != null) {
         col.setJdbcColumn(jdbcField != null ? jdbcField.mainTableCols[0] : null);
      }
   }

   public virtual void findFieldMetaData(ClassMetaData classMetaData) 
   {
      // Looks up the runtime metadata by this field's name and keeps its store field only when it
      // is JDBC. Link collection fields also give the link table used for defaults and mapping
      // output.
      fmd = findFieldMetaDataImpl(classMetaData);
      if (fmd != null && fmd.storeField is JdbcField) {
         jdbcField = (JdbcField) fmd.storeField;
      } else {
         jdbcField = null;
      }
      if (jdbcField is JdbcLinkCollectionField) {
         linkField = (JdbcLinkCollectionField) jdbcField;
         linkTable = linkField.linkTable;
      } else {
         linkField = null;
         linkTable = null;
      }
   }

   public virtual FieldMetaData findFieldMetaDataImpl(ClassMetaData classMetaData) 
   {
      return classMetaData.getFieldMetaData(getName());
   }

   public virtual JdbcField getJdbcField() {
      return jdbcField;
   }

   public virtual JdbcLinkCollectionField getJdbcLinkCollectionField() {
      return linkField;
   }

   public virtual bool fieldHasIndex() {
      // Arrays have an index unless embedded; other fields have one only when their type is a
      // List.
      if (getFieldType().getComponentType() != null) {
         return !isEmbedded();
      }
      return getFieldType() != null && getFieldType().IsList();
   }

   public virtual bool isPreserveOrder() {
      // Order is preserved unless an explicit ordering or an inverse is set. It then follows the
      // ordered extension, where a missing value means true. Collections also need an indexable
      // List type.
      if (category == FIELD_CATEGORY_ARRAY) {
         if (getArrayOrderingStr() != null || getArrayInverseStr() != null) {
            return false;
         }
         String s = getArrayOrderedStr();
         return s == null || s.Equals("true");
      } else {
         if (getColOrderingStr() != null || getColInverseStr() != null || !fieldHasIndex()) {
            return false;
         }
         String s = getColOrderedStr();
         return s == null || s.Equals("true");
      }
   }

   public virtual void initMdLinkTable(MdLinkTable link) {
      // Maps pass key and value types and never preserve order. Collections and arrays pass no key
      // type, the element type and isPreserveOrder. The link table element is created when
      // missing.
      switch (category) {
         case FIELD_CATEGORY_MAP:
            link.init(findOrCreateLinkTableElement(MAP), linkTable, getName(),
                     "Link or join table holding the key"
                              + " and value for each entry in the map and a"
                              + " reference to the owning class", getMdClass(),
                     getKeyTypeStr(), getValueTypeStr(), false,
                     (JdbcLinkCollectionField) ((JdbcMapField) getJdbcField()));
            break;
         case FIELD_CATEGORY_CONTAINER:
            link.init(findOrCreateLinkTableElement(COLLECTION), linkTable,
                     getName(), "Link or join table holding the"
                              + " value for each element in the"
                              + " collection and a reference to the"
                              + " owning class", getMdClass(), null,
                     getElementTypeStr(), isPreserveOrder(),
                     getJdbcLinkCollectionField());
            break;
         case FIELD_CATEGORY_ARRAY:
            link.init(findOrCreateLinkTableElement(ARRAY), linkTable,
                     getName(), "Link or join table holding the"
                              + " value for each element in the array and a"
                              + " reference to the owning class", getMdClass(),
                     null, getElementTypeStr(), isPreserveOrder(),
                     getJdbcLinkCollectionField());
            break;
      }
   }

   public virtual MdElement findOrCreateLinkTableElement(String type) {
      MdElement e = (MdElement) element.getChild(type);
      // need to create child element if it doesn't exist. Can't just add
      // extension as it will be put on the field not the collection.
      if (e == null) {
         e = new MdElement(type);
         e.setVirtualParent(element);
      }
      // Returns the policy extension under the child, creating both when they are missing, so
      // later writes go to the child and not the field.
      MdElement linkEle = XmlUtils.findExtension(e, JDBC_POLICY);
      if (linkEle == null) {
         MdElement ext = XmlUtils.createExtension(JDBC_POLICY, e);
         e.addContent(ext);
         linkEle = ext;
      }
      return linkEle;
   }

   /**
    * Write extensions for the columns/tables of this field.
    */
   public virtual void writeMappingsToMetaData(){
      // Column mappings are written according to how the field is stored: its own column, a link
      // table when no inverse is set, poly-ref columns, or foreign key columns to the referenced
      // class. Fields matching none of these write nothing.
      if (col != null) { //not an embedded field or one to many collection
         col.writeNameToMetaData();
      } else if (linkTable != null && getInverseStr() == null) {
         //link table for an embedded field or one to many collection
         MdLinkTable link = new MdLinkTable();
         initMdLinkTable(link);
         link.writeMappingsToMetaData();
      } else if (jdbcField is JdbcPolyRefField) {
         //poly field, write mapping to interface names.
         MdJdbcRef r = new MdJdbcRef();
         r.init(getElement(), null, null, null, ((MdClassOrInterface) mdClass).getMdDataStore(),
                  ((MdClassOrInterface) mdClass).getMdPackage(),
                  ((JdbcPolyRefField) jdbcField).cols);
         r.writeMappingsToMetaData();
      } else if (jdbcField is JdbcRefField) {
         //reference field, write mapping to foreign keys.
         MdJdbcRef r = new MdJdbcRef();
         r.init(getElement(), null, refClass, null,
                  ((MdClassOrInterface) mdClass).getMdDataStore(), ((MdClassOrInterface) mdClass).getMdPackage(),
                  jdbcField != null ? jdbcField.mainTableCols : null);
         r.writeMappingsToMetaData();
      }
   }

   public virtual String getDialogHelp() {
      String helpID = null;
      return helpID;
   }

   public virtual Class getFieldType() {
      return fieldType;
   }

   public virtual String getTreeIcon() {
      // Collections and arrays pick an icon from their relationship shape: an inverse that is a
      // collection, or a collection pointing back at us, means many-to-many. An inverse that is
      // not a collection means one-to-many, and no inverse at all means a plain link table.
      switch (category) {
         case FIELD_CATEGORY_CLASS_ID:
            return ICON_CLASS_ID;
         case FIELD_CATEGORY_CONTAINER:
         case FIELD_CATEGORY_ARRAY:
            if (category == FIELD_CATEGORY_ARRAY && isEmbedded()) {
               return ICON_SIMPLE;
            }
            if (getInverseStr() != null) {
               MdField inverse = getInverseField();
               //fake one to many fields show up as null
               if (inverse != null && inverse.getCategory() == FIELD_CATEGORY_CONTAINER) {
                  return ICON_MANY_TO_MANY;
               } else {
                  return ICON_ONE_TO_MANY;
               }
            } else {
               MdField otherField = getFieldWeAreInverseFor(); 
               if(otherField != null && otherField.getCategory() == FIELD_CATEGORY_CONTAINER) {
                  return ICON_MANY_TO_MANY;
               } else {
                  return ICON_LINK_TABLE;
               }
            }
         case FIELD_CATEGORY_DATASTORE_PK:
            return ICON_PRIMARY_KEY;
         case FIELD_CATEGORY_MAP:
            return ICON_MAP;
         case FIELD_CATEGORY_NONE:
            return ICON_NOT_PERSISTENT;
         case FIELD_CATEGORY_VERSION:
            return ICON_VERSION;
         case FIELD_CATEGORY_POLYREF:
            return ICON_POLYREF;
         case FIELD_CATEGORY_REF:
            if (isEmbeddedRef()) {
               return ICON_EMBEDDED;
            } else {
               return ICON_REF;
            }
         case FIELD_CATEGORY_EXTERNALIZED:
            return ICON_EXTERNALIZED;
         case FIELD_CATEGORY_SIMPLE:
            if (isPrimaryKeyField()) {
               return ICON_PRIMARY_KEY;
            } else {
               return ICON_SIMPLE;
            }
         case FIELD_CATEGORY_TRANSACTIONAL:
            return ICON_TRANSACTIONAL;
         default:
            return ICON_UNKNOWN;
      }
   }

   public virtual String getMappingInfo() {
      // Text summarising where the field is stored. Example: a field with no column name set gives
      // "{auto} " followed by the column DDL. A one-to-many collection reports the inverse class
      // and field, and a link table field reports its table name.
      if(isEmbeddedRef()) {
         return "";
      }
      switch (category) {
         case FIELD_CATEGORY_TRANSACTIONAL:
         case FIELD_CATEGORY_NONE:
            return "";
         case FIELD_CATEGORY_ARRAY:
         case FIELD_CATEGORY_CONTAINER:
         case FIELD_CATEGORY_MAP: {
            if (category == FIELD_CATEGORY_ARRAY && isEmbedded()) {
               break;
            }
            // A collection whose inverse is a reference reports the inverse field's own mapping,
            // qualified by its class's mapping info.
            if (category != FIELD_CATEGORY_MAP && getColInverseStr() != null) {
               MdField f = getColInverseField();
               if(f != null && f.getCategory() == FIELD_CATEGORY_REF) {
                  return f.getMdClass().getMappingInfo() + "." + f.getMappingInfo();
               }
            }
            String linkTableName = getJdbcLinkTableNameStr();
            if (linkTableName == null && getJdbcLinkCollectionField() != null 
                  && getJdbcLinkCollectionField().linkTable != null) {
               linkTableName = getJdbcLinkCollectionField().linkTable.name;
            }
            return linkTableName;
         }
      }
      // Composite-key refs and poly refs span several columns, so their names are listed in place
      // of a single column and its DDL.
      if (isCompositePkRef() || category == FIELD_CATEGORY_POLYREF) {
         return getColumnNames();
      } else {
         String s = getColumnNameStr();
         if (s == null) {
            s = getColumnDefName();
         }
         if (s == null) {
            s = "{auto}";
         }
         return s + " " + getSqlDDL();
      }
   }

   public virtual String getColumnNames() {
      // Example: main-table columns named A and B give "A, B". It returns null when there is no
      // JDBC field or it has no columns.
      JdbcColumn[] cols = jdbcField != null ? jdbcField.mainTableCols : null;
      if (cols == null)
         return null;
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < cols.Length; i++) {
         if (i > 0) {
            sb.Append(',');
            sb.Append(' ');
         }
         sb.Append(cols[i].name);
      }
      return sb.ToString();
   }

   public virtual void addColumnsToTable(MdTable table) {
      // A field with its own column adds just that column. Poly refs and plain refs add their
      // columns through MdJdbcRef, and embedded refs let each sub-field add its own.
      if (col != null) {
         table.addCol(col);
         col.setTable(table);
         return;
      }
      MdJdbcRef jdbc;
      switch (category) {
         case FIELD_CATEGORY_POLYREF:
            jdbc = new MdJdbcRef();
            jdbc.init(getElement(), table, null, null, ((MdClassOrInterface) mdClass).getMdDataStore(),
                     ((MdClassOrInterface) mdClass).getMdPackage(),
                     jdbcField is JdbcPolyRefField ? 
                      ((JdbcPolyRefField) jdbcField).cols : null
                           );
            jdbc.addColsToTable(table);
            break;
         case FIELD_CATEGORY_REF:
            if (isEmbeddedRef() && embeddedFields != null) {
               Iterator i = embeddedFields.iterator();
               while (i.hasNext()) {
                  MdEmbeddedField ef = (MdEmbeddedField) i.next();
                  ef.addColumnsToTable(table);
               }
            } else {
               jdbc = new MdJdbcRef();
               jdbc.init(getElement(), table, refClass, null, ((MdClassOrInterface) mdClass).getMdDataStore(),
                        ((MdClassOrInterface) mdClass).getMdPackage(), jdbcField != null ? jdbcField.mainTableCols
                        : null);
               jdbc.addColsToTable(table);
            }
            break;
      }
   }

   public virtual java.lang.RuntimeException getFirstError() {
      return fmd == null ? null : fmd.getFirstError();
   }

   public virtual bool hasErrors() {
      return fmd != null && fmd.hasErrors();
   }

   public virtual String getErrorText() {
      return MdUtils.getErrorHtml(getFirstError());
   }

   /**
    * This works out the managed setting in the case where there is no
    * specific managed extension on the collection, array or map element.
    */
   public virtual bool isManagedByDefault() {
      // Arrays are never managed by default. Fields with an inverse use the datastore's
      // many-to-many setting when the inverse is a collection, and its one-to-many setting
      // otherwise. The passive side of a many-to-many uses the many-to-many setting. Anything else
      // is unmanaged.
      if (category == FIELD_CATEGORY_ARRAY) {
         return false;
      }
      //does this have an inverse that is a collection - many to one.
      MdDataStore ds = ((MdClassOrInterface) mdClass).getMdDataStore();
      if (getInverseStr() != null) {
         MdField inverse = getColInverseField();
         if (inverse != null && inverse.getCategory() == FIELD_CATEGORY_CONTAINER) {
            return ds.getManagedManyToManyBool();
         }
         else {
            return ds.getManagedOneToManyBool(); //many to one
         }
      }

      //is this the simple side of a many to many
      MdField fieldMM = getFieldWeAreInverseFor();
      if (fieldMM != null && fieldMM.getCategory() == FIELD_CATEGORY_CONTAINER) {
         return ds.getManagedManyToManyBool();
      }
      return false;
   }

   public virtual bool isManaged() {
      // Managed status lives on the collection, array or map child. Without that child the field
      // is unmanaged, and without the extension the default rules apply.
      MdElement e = getCollectionArrayOrMapElement();
      if (e == null) {
         return false;
      }
      String s = XmlUtils.getExtension(e, MANAGED);
      return s == null ? isManagedByDefault() : "true".Equals(s);
   }

   public virtual void setManaged(bool on) {
      MdElement e = getCollectionArrayOrMapElement();
      if (e == null) {
         return;
      }
      XmlUtils.setExtension(e, MANAGED, on ? "true" : "false");
   }

   public virtual void clearManaged() {
      MdElement e = getCollectionArrayOrMapElement();
      if (e == null) {
         return;
      }
      XmlUtils.setExtension(e, MANAGED, null);
   }

   public virtual MdClassNameValue getScoFactory() {
      MdClassNameValue v = new MdClassNameValue(XmlUtils.getExtension(element,
               FACTORY_CLASS_NAME));
      MdDataStore ds = ((MdClassOrInterface) mdClass).getMdDataStore();
      // Default text and choices come from the datastore for this field type; free text is still
      // allowed.
      if (ds != null) {
         v.setDefText(ds.getDefaultSCOFactory(fieldType));
         v.setPickList(ds.getValidSCOFactoryList(fieldType));
      }
      v.setOnlyFromPickList(false);
      return v;
   }

   public virtual void setScoFactory(MdClassNameValue v) {
      XmlUtils.setExtension(element, FACTORY_CLASS_NAME, v.getText());
   }

   // -------------------------------- Externalization stuff
   // -----------------------------

   /**
    * Can this field only be persisted using an externalizer. This will be
    * true if it's not an instance of a persistence-capable class and we do
    * not know of a standard JDBC mapping for it. Such fields must be
    * externalized as Strings (CHAR etc.) or binary (BINARY, LONGVARBINARY).
    */
   public virtual bool isPersistableOnlyUsingExternalization() {
      return ((MdClassOrInterface) mdClass).getMdProject().isPersistableOnlyUsingExternalization(
               ((MdClassOrInterface) mdClass).getMdDataStore().getName(), fieldType);
   }

   public virtual MdProject getProject() {
      return ((MdClassOrInterface) mdClass).getMdDataStore().getProject();
   }

   public virtual MdClassNameValue getExternalizer() {
      MdClassNameValue v = new MdClassNameValue(getExternalizerStr());
      v.setPickList(PickLists.EXTERNALIZER);
      v.setOnlyFromPickList(false);
      // The default shown is the project's externalizer for this type, or "SERIALIZED" when the
      // project has none.
      MdExternalizer def = getProject().getDefaultExternalizer(getTypeStr());
      if (def == null) {
         v.setDefText("SERIALIZED");
      } else {
         v.setDefText(def.getExternalizerStr());
      }

      return v;
   }

   public virtual void setExternalizer(MdClassNameValue v) {
      setExternalizerStr(v.getText());
   }

   public virtual String getExternalizerStr() {
      return XmlUtils.getExtension(element, EXTERNALIZER);
   }

   public virtual void setExternalizerStr(String s) {
      // A non-null externalizer first forces the field to persistent, which runs analyze once. The
      // extension is then written and analyze runs again, this time finding the externalizer and
      // setting the EXTERNALIZED category.
      if (s != null) {
         setPersistenceModifierInt(PM_PERSISTENT);
      }
      XmlUtils.setExtension(element, EXTERNALIZER, s);
      analyze();
   }

   public virtual void swapManyToManyAndInverse(MdField fieldMM) {
      //       the element is the collection or the array that
      //       contains a one to many, need to move the  extensions from the 1:M
      //       to the M:M and remove inverse setting also.
      moveLinkTable(fieldMM.getLinkTableElement(), getCollectionArrayOrMapElement());

      MdElement fieldMMElement = fieldMM.getCollectionArrayOrMapElement();
      if (fieldMMElement != null) {
         MdElement e = XmlUtils.findExtension(fieldMMElement, MANAGED);
         if (e != null) {
            ((Content) e).getParent().removeContent((Content) e);
            getCollectionArrayOrMapElement().addContent(e);
         }
      }
      setInverseStr(null);
      fieldMM.setInverseStr(field.getName());
   }

   /// <summary>
   /// Detaches the link table element, ensures it has both inverse column extensions, and swaps
   /// their keys so that the order column and primary key column settings trade roles, then
   /// attaches it under the new parent.
   /// </summary>
   public virtual void moveLinkTable(MdElement linkTableElement, MdElement newParent) {
      if (linkTableElement == null)
         return;
      ((Content) linkTableElement).getParent().removeContent((Content) linkTableElement);
      MdElement ele1 = XmlUtils.findOrCreateExtension(linkTableElement, JDBC_INVERSE_ORDER_COL_NAME);
      MdElement ele2 = XmlUtils.findOrCreateExtension(linkTableElement,
               JDBC_INVERSE_PRIMARY_KEY_FIELDS_COL_NAME);
      if (ele1 != null) {
         ele1.setAttribute("key", JdoExtension
                  .toKeyString(JDBC_INVERSE_PRIMARY_KEY_FIELDS_COL_NAME));
      }
      if (ele2 != null) {
         ele2.setAttribute("key", JdoExtension
                  .toKeyString(JDBC_INVERSE_ORDER_COL_NAME));
      }
      newParent.addContent(linkTableElement);
   }

   // ------------ methods of the IMdField interface ----

   public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getColElementTypeMdClass()
   {
      // The underscore methods below adapt this class to the IMdField interface by delegating.
      // Setters cast the interface value to MdValue or MdLinkTable, so any other implementation
      // throws InvalidCastException.
      return getColElementTypeMdClass();
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getElementTypeMdClass()
   {
      return getElementTypeMdClass();
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdField _getInverseField()
   {
      return getInverseField();
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdField _getFieldWeAreInverseFor()
   {
      return getFieldWeAreInverseFor();
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getMdClass()
   {
      return getMdClass();
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcLinkTableName()
   {
      return getJdbcLinkTableName();
   }

   public virtual void _setJdbcLinkTableName(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setJdbcLinkTableName((MdValue) v);
   }

   public virtual void _initMdLinkTable(OpenAccess.Sdk.IDEMetaData.IMdLinkTable t)
   {
      initMdLinkTable((MdLinkTable) t);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getOtherSideOfManyToMany()
   {
      return getOtherSideOfManyToMany();
   }

   public virtual void _setOtherSideOfManyToMany(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setOtherSideOfManyToMany((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getDependent()
   {
      return getDependent();
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getKeysDependent()
   {
      return getKeysDependent();
   }

   public virtual void _setDependent(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setDependent((MdValue) v);
   }

   public virtual void _setKeysDependent(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setKeysDependent((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcUseJoin()
   {
      return getJdbcUseJoin();
   }

   public virtual void _setJdbcUseJoin(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setJdbcUseJoin((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcConstraint()
   {
      return getJdbcConstraint();
   }

   public virtual void _setJdbcConstraint(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setJdbcConstraint((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getColumnName()
   {
      return getColumnName();
   }

   public virtual void _setColumnName(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setColumnName((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcType()
   {
      return getJdbcType();
   }

   public virtual void _setJdbcType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setJdbcType((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getLength()
   {
      return getLength();
   }

   public virtual void _setLength(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setLength((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getScale()
   {
      return getScale();
   }

   public virtual void _setScale(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setScale((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getNullValue()
   {
      return getNullValue();
   }

   public virtual void _setNullValue(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setNullValue((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getInverseOneToMany()
   {
      return getInverseOneToMany();
   }

   public virtual void _setInverseOneToMany(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setInverseOneToMany((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getOrdered()
   {
      return getOrdered();
   }

   public virtual void _setOrdered(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setOrdered((MdValue) v);
   }

   public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getSqlType()
   {
      return getSqlType();
   }

   public virtual void _setSqlType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
   {
      setSqlType((MdValue) v);
   }

   public virtual bool _removeLinkTable()
   {
      MdElement e = null;
      // Only arrays and containers can hold a link table. It returns true only when a policy
      // extension existed and was removed.
      if (category == FIELD_CATEGORY_ARRAY) {
         e = (MdElement) element.getChild(ARRAY);
      }
      if (category == FIELD_CATEGORY_CONTAINER) {
         e = (MdElement) element.getChild(COLLECTION);
      }
      if (e != null) {
         MdElement exten = XmlUtils.findExtension(e, JDBC_POLICY);
         if (exten != null) {
            XmlUtils.removeExtensions(e, JDBC_POLICY);
            return true;
         }
      }
      return false;
   }

   /**
    * This figures out the field's component type code of the first dimension.
    */
   public virtual int _getFieldComponentTypeCode()
   {
      // Returns 0 until runtime metadata has been attached through setClassMetaData.
      if (fmd != null) {
         return fmd.getComponentTypeCode();
      }
      return 0;
   }

   /** Is this field's class generic? */
   public virtual bool _isGeneric()
   {
      if (fieldType != null) {
         return fieldType.IsGenericType();
      }
      return false;
   }

   public virtual String getDriverName() 
   {
      // Empty string when the class has no datastore.
      String driverName = "";
      if (((MdClassOrInterface) mdClass).getMdDataStore() != null) {
         driverName = ((MdClassOrInterface) mdClass).getMdDataStore().getDbT();
      }
      return driverName;
   }

   /// <summary>
   /// Column defaults for a reference column, copied from the referenced class's primary key column
   /// on each call. Each getter returns null when that class has no primary key column, and the
   /// shared setting is always "false".
   /// </summary>
   public class RefColDefaults : MdColumn.Defaults {
      private MdClass c;

      public RefColDefaults(MdClass c) {
         this.c = c;
      }

      public override String getType() {
         MdColumn pkc = c.getPkColumn();
         return pkc != null ? pkc.getType().ToString() : null;
      }

      public override String getSqlType() {
         MdColumn pkc = c.getPkColumn();
         return pkc != null ? pkc.getSqlType().ToString() : null;
      }

      public override String getLength() {
         MdColumn pkc = c.getPkColumn();
         return pkc != null ? pkc.getLength().ToString() : null;
      }

      public override String getScale() {
         MdColumn pkc = c.getPkColumn();
         return pkc != null ? pkc.getScale().ToString() : null;
      }

      public override String getNulls() {
         MdColumn pkc = c.getPkColumn();
         return pkc != null ? pkc.getNulls().ToString() : null;
      }

      public override String getShared() {
         return "false";
      }

      public override String getConverter() {
         MdColumn pkc = c.getPkColumn();
         return pkc != null ? pkc.getJdbcConverter().ToString() : null;
      }
   }
}
}
