using System;
using com.ms.vjsharp.lang;
using java.io;
using java.lang;
using java.util;




namespace com.valvirel.core.jdo.tools.workbench.model
{

	/// <summary>
	/// Workbench model of a single persistent field in the metadata.
	/// </summary>
	public class MdField : java.io.Serializable, com.valvirel.core.metadata.MDStatics, com.valvirel.core.metadata.parser.JdoExtensionKeys, java.lang.Comparable, com.valvirel.core.jdo.tools.workbench.model.MdColumnOwner, com.valvirel.core.jdo.tools.workbench.model.MdProjectProvider, OpenAccess.Sdk.IDEMetaData.IMdField
	{
		/// <summary>
		/// Persistence modifier codes produced by getPersistenceModifierInt from the
		/// persistence-modifier attribute; PM_UNKNOWN stands for attribute text that matches none
		/// of the three known words.
		/// </summary>
		private const int PM_UNKNOWN = 0;
		private const int PM_PERSISTENT = 1;
		private const int PM_TRANSACTIONAL = 2;
		private const int PM_NONE = 3;

		/// <summary>
		/// Category codes held in category; analyze assigns them and most switch statements in this
		/// class branch on them, with CAT_UNKNOWN (0) as the value before analyze has run.
		/// </summary>
		private const int CAT_UNKNOWN = 0;
		private const int CAT_DATASTORE_PK = 1;
		private const int CAT_CLASS_ID = 2;
		private const int CAT_VERSION = 3;
		private const int CAT_PRIMITIVE = 4;
		private const int CAT_REFERENCE = 5;
		private const int CAT_POLY_REFERENCE = 6;
		public const int CAT_COLLECTION = 7;
		private const int CAT_ARRAY = 8;
		public const int CAT_MAP = 9;
		private const int CAT_TRANSACTIONAL = 10;
		private const int CAT_ASSUMED_NOT_PERSISTENT = 11;
		private const int CAT_EXTERNALIZED = 12;

		/// <summary>
		/// Vendor extension keys handed to XmlUtils getExtension, setExtension and findExtension;
		/// each value is used here only as a lookup key for a nested extension element.
		/// </summary>
		private const int ORDERED = 2;
		private const int FETCH_GROUP = 6;
		private const int REF_DEPENDENT = 9;
		private const int KEYS_DEPENDENT = 10;
		private const int AUTOSET = 11;
		private const int PM_ORDER = 15;
		private const int NULL_IF_NOT_FOUND = 17;
		private const int PM_MANAGED = 22;
		private const int SCO_FACTORY = 32;
		private const int EXTERNALIZER = 33;
		private const int JDBC_CONSTRAINT = 106;
		private const int INVERSE_JDBC_INDEX = 111;
		private const int JDBC_LINK_TABLE = 119;
		private const int JDBC_TABLE_NAME = 126;
		private const int JDBC_USE_JOIN = 128;
		private const int JDBC_TABLE_FWD_IND = 145;
		private const int JDBC_TABLE_REV_IND = 148;
		private const int INVERSE = 149;

		/// <summary>
		/// Icon file names chosen by getTreeIcon, one for each category or relationship shape shown
		/// in the tree.
		/// </summary>
		public const string ICON_CLASS_ID = "ClassID16.gif";
		public const string ICON_PRIMARY_KEY = "PrimaryKey16.gif";
		public const string ICON_VERSION = "Version16.gif";
		public const string ICON_SIMPLE = "Simple16.gif";
		public const string ICON_EXTERNALIZED = "Externalized16.gif";
		public const string ICON_REF = "Reference16.gif";
		public const string ICON_LINK_TABLE = "LinkTable16.gif";
		public const string ICON_MAP = "TreeMap16.gif";
		public const string ICON_TRANSACTIONAL = "Transactional16.gif";
		public const string ICON_NOT_PERSISTENT = "NotPersistent16.gif";
		public const string ICON_ONE_TO_MANY = "OneToMany16.gif";
		public const string ICON_MANY_TO_MANY = "ManyToMany16.gif";
		public const string ICON_POLYREF = "PolyRef16.gif";
		public const string ICON_UNKNOWN = "Unknown16.gif";
		public const string ICON_EMBEDDED = "Embedded16.gif";

		/// <summary>
		/// class that owns this field
		/// </summary>
		public com.valvirel.core.jdo.tools.workbench.model.MdClass mdClass;


		/// <summary>
		/// the <field> element for this field in the XML.
		/// </summary>
		public com.valvirel.core.jdo.tools.workbench.model.MdElement element;

		/// <summary>
		/// columns used to hold this field's value in the db
		/// </summary>
		public com.valvirel.core.jdo.tools.workbench.model.MdColumn col;
        
		/// <summary>
		/// the code model field object from the source parser. if this is null then
		/// the source info hasn't been resolved yet
		/// </summary>
		public OpenAccess.Sdk.CodeModelWrapper.Field field;

		/// <summary>
		/// type of this field
		/// </summary>
		public OpenAccess.Sdk.CodeModelWrapper.Class fieldType;

		/// <summary>
		/// qualified name of the type
		/// </summary>
		public string typeStr;

		/// <summary>
		/// abbreviated type name
		/// </summary>
		public string shortTypeStr;

		/// <summary>
		/// field category constant
		/// </summary>
		public int category;

		/// <summary>
		/// class that this field refers to
		/// </summary>
		public com.valvirel.core.jdo.tools.workbench.model.MdClass refClass;
        
		/// <summary>
		/// resolved FieldMetaData for this field. Set by setClassMetaData.
		/// </summary>
		public com.valvirel.core.metadata.FieldMetaData fmd;

		/// <summary>
		/// resolved JdbcField for this field. Set by setClassMetaData.
		/// </summary>
		public com.valvirel.core.jdbc.metadata.JdbcField jdbcField;

		/// <summary>
		/// resolved JdbcLinkCollectionField for this field. Set by
		/// setClassMetaData.
		/// </summary>
		private com.valvirel.core.jdbc.metadata.JdbcLinkCollectionField linkField;

		/// <summary>
		/// resolved JdbcTable holding the values of a link collection (one to
		/// many or many to many). This for are set by setClassMetaData.
		/// </summary>
		private com.valvirel.core.jdbc.metadata.JdbcTable linkTable;

		/// <summary>
		/// only set if field is embedded
		/// </summary>
		private java.util.List embeddedFields;

		/// <summary>
		/// The instance is not usable until one of the init overloads has set mdClass and element,
		/// since nearly every member reads one of them.
		/// </summary>
		public MdField()
		{
		}

        
	
		/// <summary>
		/// Binds the field to its owning class and XML element and resets the derived values;
		/// analyze has to run afterwards before category, type strings or col mean anything.
		/// </summary>
		public virtual void init(com.valvirel.core.jdo.tools.workbench.model.MdClass mdClass, com.valvirel.core.jdo.tools.workbench.model.MdElement element)
		{
			this.mdClass = mdClass;
			this.element = element;

			// set the element's parent to the class element so searches up the tree
			// work correctly (to see if it is a given extension for example)
			element.setVirtualParent(mdClass.getElement());
			
			// Derived state from an earlier analyze or setClassMetaData is dropped so that
			// re-initialising an instance starts from CAT_UNKNOWN with no column and no resolved
			// metadata.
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

		/// <summary>
		/// Called when the class is filled in by selecting from the combo - create an
		/// element for this field..
		/// </summary>
		/// <param name="mdClass"></param>
		/// <param name="rf"></param>
		public virtual void init(com.valvirel.core.jdo.tools.workbench.model.MdClass mdClass, OpenAccess.Sdk.CodeModelWrapper.Field rf)
		{
			// The element is created before setName because the name is stored only as the
			// element's name attribute, so it must exist before the name can be written.
			init(mdClass, createElement());
			setName(rf.getName());
			setField(rf);
		}

		/// <summary>
		/// Returns a new, detached field element; it is not added to any parent here, and the
		/// element-based init overload sets only its virtual parent.
		/// </summary>
		public virtual com.valvirel.core.jdo.tools.workbench.model.MdElement createElement()
		{
			com.valvirel.core.jdo.tools.workbench.model.MdElement r = new com.valvirel.core.jdo.tools.workbench.model.MdElement("field");

			return r;
		}
	

		/// <summary>
		/// Get the linkTable related to this field.
		/// </summary>
		/// <returns>JdbcTable</returns>
		public virtual com.valvirel.core.jdbc.metadata.JdbcTable getLinkTable()
		{
			// Holds the table cached by findFieldMetaData; it stays null until setClassMetaData
			// has run and for any field whose JDBC field is not a link collection.
			com.valvirel.core.jdbc.metadata.JdbcTable r = this.linkTable;

			return r;
		}
	
	
		/// <summary>
		/// Analyzes field and finds type and category info
		/// </summary>
		public virtual void analyze()
		{
			// c starts as the declared type and is narrowed to the component type for arrays,
			// while fieldType keeps the full declared type.
			OpenAccess.Sdk.CodeModelWrapper.Class c;
			bool array;
			int i;
			string pkg;
			int pm;
            
			// Without a code-model field nothing is known about the type, so both strings become
			// "(unknown)" and the category CAT_UNKNOWN, which findCol still treats as needing a
			// column.
			if (field == null)
			{
				fieldType = null;
				typeStr = "(unknown)";
				shortTypeStr = "(unknown)";
				category = CAT_UNKNOWN;
			}
			else
			{
				// fieldType is stored before narrowing, so isAlwaysEmbedded and fieldHasIndex can
				// later ask it for its component type.
				c = fieldType = field.getType();

				// strip off any array bits if array
				array = c.isArray();
				if (array)
					c = c.getComponentType();
                
				// find short type name
				shortTypeStr = typeStr = c.getName();
				// The package is removed only when it equals the owning class's package:
				// "a.b.Order" inside a class of package "a.b" shows as "Order", while
				// "java.util.Date" there stays fully qualified; a name without a dot leaves i at
				// -1 and both strings equal.
				i = StringImpl.lastIndexOf(typeStr, '.');
				if (i >= 0)
				{
					pkg = typeStr.Substring(0, (i) - (0));
					if (StringImpl.equals(pkg, mdClass.getClsPackage()))
						shortTypeStr = typeStr.Substring(i + 1);

				}

				// if array then add []
				if (array)
				{
					// The array suffix is added after the package strip, so an int array gives
					// "int[]" for both strings and an array of "a.b.Order" in package "a.b" gives
					// "Order[]" and "a.b.Order[]".
					shortTypeStr = shortTypeStr + ("[]");
					typeStr = typeStr + ("[]");
				}

				// find category
				pm = getPersistenceModifierInt();
				if ((pm == PM_UNKNOWN) || (pm == PM_NONE))
				{
					category = CAT_ASSUMED_NOT_PERSISTENT; // field is not persistent
				}
				else if (getExternalizerStr() != null)
				{
					category = CAT_EXTERNALIZED;
				}
				else
				{
					category = mdClass.getFieldCategory(pm, field.getType());
				}
			}
			// Called on both branches so that the column is recreated or dropped to match the
			// category just computed, using the database currently selected on the class.
			selectedDBChanged(mdClass.getSelectedDB());
		}

		/// <summary>
		/// Called when the selected database changes.
		/// Overwrite this if you need to do any extra stuff - thats when you need to reset
		/// things before calling the parent method...
		/// </summary>
		/// <param name="selectedDB">selectedDB</param>
		public virtual void selectedDBChanged(string selectedDB)
		{
			//get the col definition for this field.
			findCol(selectedDB);

			//if this is an embedded reference then we must call this for its embedded fields.
			if (isEmbeddedRef() && embeddedFields != null)
			{
				// Each embedded sub-field owns its own column and is refreshed for the same
				// database; embeddedFields is filled only by analyzePass2Ref, so before that this
				// loop does nothing.
				java.util.Iterator it = embeddedFields.iterator();
				while (it.hasNext())
				{
					MdEmbeddedField embeddedField = (MdEmbeddedField)it.next();
					embeddedField.selectedDBChanged(selectedDB);
				}
			}
		}

		/// <summary>
		/// Decides from category whether the field maps to exactly one column of the class table
		/// and, if so, builds a new MdColumn over the column element for the selected database,
		/// otherwise sets col to null.
		/// </summary>
		private void findCol(string selectedDB)
		{
			// Starts true, so primitive, version, class id, datastore key, externalized and
			// unknown categories all receive a column through the default case.
			bool createCol = true;

			// don't make a col for certain categories
			switch (category)
			{
				// Collections and maps have no column of their own; their values live in link
				// tables or on the inverse side. A poly reference gets its columns through
				// MdJdbcRef. Transactional and not-persistent fields are not stored at all.
				case CAT_COLLECTION:
				case CAT_MAP:
				case CAT_POLY_REFERENCE:
				case CAT_ASSUMED_NOT_PERSISTENT:
				case CAT_TRANSACTIONAL:
					createCol = false;
					break;

				// An array is stored in a column of its own only when it is embedded, which
				// isAlwaysEmbedded guarantees for primitive component types.
				case CAT_ARRAY:
					createCol = isEmbedded();
					break;

				// A reference gets one column only when its target has a simple key and it is not
				// embedded; composite-key and embedded references are laid out over several
				// columns by addColumnsToTable instead.
				case CAT_REFERENCE:
					createCol = !isCompositePkRef() && !(isEmbedded());
					break;
			}

			if (createCol)
			{
				// findOrCreateColElement supplies the column element for this database under the
				// field element, and a new MdColumn replaces any earlier col on every call, with
				// this field as owner.
				this.col = new MdColumn(XmlUtils.findOrCreateColElement(element, selectedDB));
				this.col.setOwner(this);
				// The first main-table column of the resolved JDBC field backs the column when
				// metadata is present; otherwise it is null until setClassMetaData links it.
				this.col.setJdbcColumn(jdbcField != null && jdbcField.mainTableCols != null ? jdbcField.mainTableCols[0] : null);
				// need to update the col type information. the call below updates the col which will
				// in turn then update the property model and its listeners
				if (category != CAT_REFERENCE)
				{
					// References are left out here because their column types are derived from the
					// target's key column in analyzePass2Ref, which needs refClass resolved first.
					mdClass.getMdDataStore().updateColDefs(getMappingTypeStr(), col);
				}
			}
			else
			{
				col = null;
			}
		}
	
		/// <summary>
		/// Second pass, meant to run after every field has been analyzed, because reference
		/// resolution reads other classes and their fields; only reference fields have work to do.
		/// </summary>
		public virtual void analyzePass2()
		{
			if (category == CAT_REFERENCE)
				analyzePass2Ref();
		}

		public virtual void analyzePass2Ref()
		{
			// typeStr is the qualified component type name from analyze; a null result means the
			// referenced type is not a class known to the project.
			refClass = mdClass.getMdProject().findClass(typeStr);

			// For an embedded reference the target class's persistent fields are mirrored as
			// MdEmbeddedField children, whose columns then live in this class's table.
			if (isEmbeddedRef())
			{
				if (refClass != null)
				{
					// Keyed by sub-field name, so the second loop can pair each target field with
					// a sub-field already described by an extension.
					java.util.HashMap embeddedExtHash = new java.util.HashMap();

					embeddedFields = new java.util.ArrayList(refClass.getFieldList().size());

					//move the extensions that have keys to a hashmap and ignore the rest.
					java.util.Iterator it = getElement().getChildren("extension").iterator();
					while(it.hasNext())
					{
						MdElement extension = (MdElement)it.next();
						string mdVendorName = extension.getAttributeValue("vendor-name");
						// Extensions of other vendors are ignored; isOurVendorName decides which
						// vendor names count.
						if(mdVendorName == null || !com.valvirel.core.metadata.parser.MetaDataParser.isOurVendorName(mdVendorName))
							continue;
					
						string fieldExtKey = extension.getAttributeValue("key");
						// Only extensions keyed "field" describe embedded sub-fields; each becomes
						// an MdEmbeddedField over that extension element and is appended in
						// document order.
						if(fieldExtKey != null && StringImpl.equals(fieldExtKey,"field"))
						{
							MdEmbeddedField embeddedField = new MdEmbeddedField(this);
							embeddedField.init(mdClass,extension);
							embeddedExtHash.put(embeddedField.getName(), embeddedField);
							embeddedFields.add(embeddedField);
						}
					}

					//fill embeddedFields in the correct order - take into account the extensions - create new ones as you go on if they do not exist.
					java.util.Iterator embeddedEnum = refClass.getFieldList().iterator();
					while(embeddedEnum.hasNext())
					{
						MdField embeddedRef = (MdField)embeddedEnum.next();

						//skip primary key, optimistic locking and datastoreid fields
						// or SCO wrapper object to data field.
						if(embeddedRef.isPrimaryKeyField() || 
							embeddedRef is MdOptLockingField ||
							embeddedRef is MdDatastorePKField ||
							embeddedRef is MdClassIdField)
							continue;

						// A target field without a matching extension gets a sub-field over a
						// fresh element, so the final order is extension-backed sub-fields first,
						// then the remaining target fields in the target's order.
						string refName = embeddedRef.getName();
						MdEmbeddedField embeddedFieldExt = (MdEmbeddedField)embeddedExtHash.get(refName);
						if(embeddedFieldExt == null)
						{
							embeddedFieldExt = new MdEmbeddedField(this);
							embeddedFieldExt.init(mdClass,embeddedFieldExt.createElement());
							embeddedFieldExt.setName(refName);
							embeddedFields.add(embeddedFieldExt);
						}

						// Each sub-field, whether from an extension or new, is linked to the
						// target class's field it mirrors.
						embeddedFieldExt.setDefaultField(embeddedRef);

						//put the actual reflected field if it also exists - not always the case.
						OpenAccess.Sdk.CodeModelWrapper.Field refField = embeddedRef.field;
						// The code-model field is copied only when the target field has one, so a
						// sub-field without it keeps the "(unknown)" type after analyze.
						if(refField != null)
							embeddedFieldExt.setField(refField);
					}

					// do any other pass two stuff that the embedded fields might need
					java.util.Iterator embeddedFieldsEnum = embeddedFields.iterator();
					while(embeddedFieldsEnum.hasNext())
					{
						MdEmbeddedField mdEmbeddedField = (MdEmbeddedField)embeddedFieldsEnum.next();
						// analyze runs before analyzePass2 so that each sub-field has its category
						// before its own reference step, which lets nested embedded references
						// build their sub-fields recursively.
						mdEmbeddedField.analyze();
						mdEmbeddedField.analyzePass2();
					}
				}
			
				//the col def for an embedded ref is not needed
				this.col = null;
			}

			// Fields without a single column stop here, including collections, maps, polymorphic
			// references, composite-key references and embedded references.
			if (col == null)
				return ;
			// With no resolvable target there is nothing to derive defaults from, so the column's
			// defaults object is cleared.
			if (refClass == null)
			{
				col.setDef(null);
				return ;
			}
			// When the column type has been set, the JDBC-driven column definitions are
			// recomputed, passing the target key column's type text, or null when the target has
			// no key column.
			if (col.getTypeStr() != null) // has it been set in db or extensions or by user?
			{
				MdColumn pkCol = refClass.getPkColumn();
				mdClass.getMdDataStore().updateColDefsJdbc(col, pkCol != null ? pkCol.getType().ToString() : null);
			}
			else
			{
				// Otherwise every default of the column is read from the target's key column
				// through RefColDefaults at the time it is asked for.
				col.setDef(new RefColDefaults(refClass));
			}
		}

		/// <summary>
		/// Gets the MdClass for this field.
		/// </summary>
		public virtual MdClass getRefClass()
		{
			MdClass r = this.refClass;
			return r;
		}

		/// <summary>
		/// Gets the Key MdClass for this field.
		/// </summary>
		public virtual MdClass getKeyClass()
		{
			// getKeyTypeStr may return the explicit map key type or the generic key argument; the
			// class is then looked up through the owning package, giving null when no key type is
			// known or it does not resolve.
			string keyTypeStr = getKeyTypeStr();
			MdClass r = keyTypeStr == null ? null : mdClass.getMdPackage().findClass(keyTypeStr);
			return r;
		}

		/// <summary>
		/// Gets the Value MdClass for this field.
		/// </summary>
		public virtual MdClass getValueClass()
		{
			// Same lookup as getKeyClass but for the map value type from getValueTypeStr.
			string valueTypeStr = getValueTypeStr();
			MdClass r = valueTypeStr == null ? null : mdClass.getMdPackage().findClass(valueTypeStr);
                    
			return r;
		}
        
		public virtual MdProject getMdProject()
		{
			// Delegates to getProject, which reaches the project through the owning class's data
			// store.
			MdProject r = getProject();
			return r;
		}
	
	
		#region CodeModelWrapper implementation


		/// <summary>
		/// Intentionally empty column callback; nothing in this field depends on the column
		/// becoming empty.
		/// </summary>
		public virtual void columnEmptyChanged(MdColumn c)
		{

		}

		/// <summary>
		/// Try and find the collection field on the element type whose inverse is this field.
		/// </summary>
		/// <returns></returns>
		public virtual MdField findCollectionFieldWithInverse()
		{
			// Scans the element class of this collection for a field whose inverse names this
			// field and whose element type qualifies to this field's class, returning the first
			// such field found from the end of the list.
			string inverse;

			MdField fieldWithInverse = null;
			string fieldName = getName();
			string qualifiedName = getMdClass().getQName();
			MdClass colElementType = getColElementTypeMdClass();

			// All three inputs must be known, so a collection whose element type does not resolve
			// to a project class returns null.
			if(colElementType != null && fieldName != null && qualifiedName != null)
			{
				java.util.List fields = colElementType.getFieldList();
				// The condition i > -1 walks from the last index down to 0, so among several
				// matching fields the one latest in the list is returned.
				for(int i = fields.size()-1;i >- 1;i--){
					MdField field = (MdField)(fields.get(i));
					inverse = field.getInverseStr();
					if((inverse != null) 
						&& StringImpl.equals(inverse, fieldName)
						&& StringImpl.equals(qualifiedName, field.getElementQType())
						){
							fieldWithInverse = field;
							break;
						}
				
				}
			}
			// Both branches of the conditional yield fieldWithInverse itself.
			return (fieldWithInverse == null) ? null : fieldWithInverse;
		}

		/// <summary>
		/// A column type change recomputes column definitions from the mapping type for plain
		/// fields; for references the pass-two reference step reruns so either updateColDefsJdbc or
		/// RefColDefaults applies again.
		/// </summary>
		public virtual void columnTypeChanged(MdColumn col)
		{
			if (category != CAT_REFERENCE)
			{
				mdClass.getMdDataStore().updateColDefs(getMappingTypeStr(), col);
			}
			else
			{
				analyzePass2Ref();
			}
		}

		#endregion CodeModelWrapper implementation


		#region IDEMetaData implementation

		/// <summary>
		/// implements IMdField
		/// 
		/// Get the MdClass for this field.
		/// </summary>
		/// <returns>MdClass</returns>
		public virtual MdClass getMdClass()
		{
			MdClass r = this.mdClass;
			return r;
		}

		/// <summary>
		/// Get the MdElement for this field.
		/// </summary>
		/// <returns>MdElement</returns>
		public virtual MdElement getElement()
		{
			MdElement r = this.element;
			return r;
		}

		public virtual void setField(OpenAccess.Sdk.CodeModelWrapper.Field field)
		{
			// Only stores the code-model field; analyze must be called afterwards for the type
			// strings and category to follow it.
			this.field = field;
		
		}

		public virtual OpenAccess.Sdk.CodeModelWrapper.Field getField()
		{
			OpenAccess.Sdk.CodeModelWrapper.Field r = field;

			return r;
		}

		public virtual string getName()
		{
			// The name lives only in the XML name attribute, so findFieldMetaDataImpl, compareTo
			// and the inverse lookups all see a rename at once.
			string r = element.getAttributeValue("name");
			return r;
		}

		public virtual void setName(string name)
		{
			element.setAttribute("name", name);
		}

		public virtual string getQName()
		{
			// Class qualified name plus the field name, e.g. class "a.b.Order" and field "lines"
			// give "a.b.Order.lines".
			string r = (mdClass.getQName() + (".")) + getName();
			return r;
		}

		public virtual string getMiniQName()
		{
			// Uses the class's short name, so the same field gives "Order.lines".
			string r = (mdClass.getName() + (".")) + getName();
			return r;
		}

		//just show what is needed..
		public virtual string getShortQName()
		{
			string r;
			// The class name prefix is added only when the owning class has a persistent
			// superclass in the model; otherwise the bare field name is returned.
			if(mdClass.getPcSuperclassMdClass() != null)
				r = (mdClass.getName() + (".")) + getName();
			else
				r = getName();
			return r;
		}

		public virtual string getTypeStr()
		{
			string r = typeStr;
			return r;
		}

		public virtual string getTypeAndName()
		{
			// Type and name joined by a space, e.g. "int count" for an int field named count.
			string r = (typeStr + (" ")) + getName();
			return r;
		}

	
		public virtual string getGenericTypeStr()
		{
            // mdField is just this; the method only reads fields of this instance.
            MdField mdField = this;
			string retVal;

			// Without a code-model field no generic arguments are available, so the short type
			// string is returned as is.
			if (field == null)
			{
				retVal = shortTypeStr;
			}
			else if (category == CAT_COLLECTION)
			{

				OpenAccess.Sdk.CodeModelWrapper.Class elementTypeClass = MetaDataUtils.getGenericElementType(field);
                
				if(elementTypeClass == null)
				{
					retVal = shortTypeStr;
				}
				else
				{
					// The element type loses a leading "java.lang.", e.g. short type "List" with
					// element "java.lang.String" gives "List<String>".
					retVal = shortTypeStr + ("<") + mdField.removeJavaLang(elementTypeClass.getName()) + (">");
				}
			}
			else if (category == CAT_MAP)
			{
				// A map shows its arguments only when both the key and the value type are known;
				// if either is missing the bare short type is returned.
				OpenAccess.Sdk.CodeModelWrapper.Class keyClass = MetaDataUtils.getGenericKeyType(field);
              
				if(keyClass == null)
				{
					retVal = shortTypeStr;
				}
				else
				{
					OpenAccess.Sdk.CodeModelWrapper.Class valueClass = MetaDataUtils.getGenericValueType(field);

					if(valueClass == null)
					{
						retVal = shortTypeStr;
					}
					else
					{
						// E.g. short type "Map" with key "java.lang.Integer" and value "a.b.Order"
						// gives "Map<Integer, a.b.Order>".
						retVal = shortTypeStr + ("<") + mdField.removeJavaLang(keyClass.getName()) + (", ") + mdField.removeJavaLang(valueClass.getName()) + (">");
					}
				}
			}
			else
			{
				retVal = shortTypeStr;
			}

			return retVal;
		}
    
		private string removeJavaLang(string s)
		{
			string r;
			// Only the exact ten-character prefix "java.lang." is cut, so "java.lang.String"
			// becomes "String" while "java.util.Date" is unchanged.
			if(StringImpl.startsWith(s,"java.lang."))
				r = StringImpl.substring(s, 10);
			else
				r = s;
			return r;
		}

		public virtual string getMiniClassDef()
		{
			// Builds an HTML label from the class-qualified name and the generic type; both pass
			// through cleanupHTML so generic brackets are not read as tags.
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
            
			sb.append("<html><b><code>&nbsp;&nbsp;");
			sb.append(cleanupHTML(getMiniQName()));
			sb.append("&nbsp;&nbsp;");
			sb.append(cleanupHTML(getGenericTypeStr()));
			sb.append("</code></b>");
			sb.append("</body></html>");

			string r = sb.ToString();
			return r;
		}
    
		/// <summary>
		/// change the angle brackets to entities
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public virtual string cleanupHTML(string s)
		{
			char c;
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			// Only angle brackets are replaced and every other character, including ampersands, is
			// copied unchanged, e.g. "List<Order>" becomes "List&lt;Order&gt;".
			int n = StringImpl.length(s);

			for(int i=0;i<n;i++)
			{
				c = StringImpl.charAt(s, i);
				switch(c)
				{
					case '<':
						sb.append("&lt;");

						break;

					case '>':
						sb.append("&gt;");

						break;

					default:
						sb.append(c);

						break;
				}
			}
        
			string r = sb.ToString();

			return r;
		}

		/// <summary>
		/// Return the type name to use for the JDBC mapping.
		/// </summary>
		/// <returns>string</returns>
		public virtual string getMappingTypeStr()
		{
			// Equals the qualified type string here; findCol and columnTypeChanged pass this value
			// to updateColDefs, so an override changes the JDBC type mapping.
			string r = getTypeStr();
                
			return r;
		}

		/// <summary>
		/// The short type name for display.
		/// </summary>
		/// <returns>string</returns>
		public virtual string getShortTypeStr()
		{
			string r = shortTypeStr;
			return r;
		}


		/// <summary>
		/// Creates an MdValue whose owner is this Field and sets the text.
		/// </summary>
		/// <param name="text">string</param>
		/// <returns>MdValue</returns>
		public virtual MdValue createMdValue(string text)
		{
			// Every value made through createMdValue goes through fix, so an override of fix
			// reaches all of them; the base fix returns it unchanged.
			MdValue r = this.fix(new MdValue(text));
			return r;
		}

		/// <summary>
		/// Hook to adjust an MdValue created for this field; returns it unchanged.
		/// </summary>
		/// <param name="v">MdValue</param>
		/// <returns>MdValue</returns>
		public virtual MdValue fix(MdValue v)
		{
			MdValue r = v;
			return r;
		}

		public virtual int getPersistenceModifierInt()
		{
			// A missing attribute means the default: persistent for fields the project treats as
			// default-persistent, none for the rest; any text other than the three known words
			// gives PM_UNKNOWN, which analyze treats like none.
			string pm = getPersistenceModifierStr();
			int r;
            
			if (pm == null)
			{
				r = isDefaultPersistentField() ? PM_PERSISTENT : PM_NONE;
			}
			else if (StringImpl.equals(pm, "persistent"))
			{
				r = PM_PERSISTENT;
			}
			else if (StringImpl.equals(pm, "transactional"))
			{
				r = PM_TRANSACTIONAL;
			}
			else if (StringImpl.equals(pm, "none"))
			{
				r = PM_NONE;
			}
			else
			{
				r = PM_UNKNOWN;
			}

			return r;
		}

		public virtual void setPersistenceModifierInt(int pm)
		{
            
			// MDStaticUtils turns the code back into the attribute text.
			string s = com.valvirel.core.metadata.MDStaticUtils.toPersistenceModifierString(pm);

			// The default value is not written out: persistent is dropped for default-persistent
			// fields and none for the others, by passing null instead of the text.
			if (isDefaultPersistentField())
			{
				if (pm == PM_PERSISTENT)
				{
					s = null; // delete the pm if it is a persistent field or pm_none
				}
			}
			else if (pm == PM_NONE)
			{
				s = null;
			}

			XmlUtils.setAttribute(element, "persistence-modifier", s);
			// analyze reruns so category and column match the new modifier at once.
			analyze();
		}

		public virtual string getPersistenceModifierStr()
		{
			string r = element.getAttributeValue("persistence-modifier");
			return r;
		}

		public virtual MdValue getPersistenceModifier()
		{
			MdValue r;
            
			// The default text shown is always "persistent", even for fields whose effective
			// default from getPersistenceModifierInt is none.
			r = createMdValue(getPersistenceModifierStr());
			r.setPickList(PickLists.PERSISTENCE_MODIFIER);
			r.setDefText("persistent");

			return r;
		}

		public virtual void setPersistenceModifier(MdValue v)
		{
			// The picked text is written as it is, without the default stripping done by
			// setPersistenceModifierInt, and analyze follows to recompute category and column.
			XmlUtils.setAttribute(element, "persistence-modifier", v.getText());
	
			// so az appropriate values are set later..
			analyze();
      

		}

		#region PrimaryKey

		/// <summary>
		/// Returns true if this field can be a primary key to a class.
		/// </summary>
		/// <returns></returns>
		public virtual bool isPossiblePrimaryKeyField()
		{
			// Only fields of the primitive category are offered as key candidates.
			bool r = category == CAT_PRIMITIVE;
			return r;
		}

		/// <summary>
		/// OpenAccess explicitly marks primitives as primary keys.
		/// </summary>
		/// <returns></returns>
		public virtual bool isPrimaryKeyField()
		{
			// Key status comes from the code-model field, not from the primary-key attribute; a
			// field without a code-model field is never a key here.
			bool r = field != null && field.isPrimaryKeyField();
			return r;
		}

		public virtual void setIsPrimaryKeyField(bool b)
		{
			// The boolean is converted to its string form and written through setPrimaryKeyStr.
			setPrimaryKeyStr((new java.lang.Boolean(b)).ToString());
		}

		public virtual string getPrimaryKeyStr()
		{
			string r = element.getAttributeValue("primary-key");
			return r;
		}

		public virtual void setPrimaryKeyStr(string s)
		{
			// After the attribute is written, autoset is removed if the field is a key; that test
			// reads the code-model field, not the attribute just written.
			XmlUtils.setAttribute(element, "primary-key", s);

			if (isPrimaryKeyField())
				setAutoSetStr(null);
		}

		public virtual MdValue getPrimaryKey()
		{
			MdValue r;
            
			r = createMdValue(getPrimaryKeyStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");

			return r;
		}

		public virtual void setPrimaryKey(MdValue v)
		{
			setPrimaryKeyStr(v.getText());


		}
		#endregion PrimaryKey

		public virtual string getNullValueStr()
		{
			string r = element.getAttributeValue("null-value");
			return r;
		}

		public virtual void setNullValueStr(string s)
		{
			XmlUtils.setAttribute(element, "null-value", s);
		}

		public virtual MdValue getNullValue()
		{
			MdValue r;
            
			r = createMdValue(getNullValueStr());
			// Offered choices come from PickLists.NULL_VALUE, with "default" shown when the
			// attribute is absent.
			r.setPickList(PickLists.NULL_VALUE);
			r.setDefText("default");

			return r;
		}

		public virtual void setNullValue(MdValue v)
		{
			setNullValueStr(v.getText());


		}

		/// <summary>
		/// Returns the String associated with the fetch-group yes/ no value.
		/// </summary>
		/// <returns></returns>
		public virtual string getDefaultFetchGroupStr()
		{
			string r = element.getAttributeValue("default-fetch-group");
			return r;
		}

		public virtual MdValue getDefaultFetchGroup()
		{
			MdValue r;

			r = createMdValue(getDefaultFetchGroupStr());
			r.setPickList(PickLists.BOOLEAN);
			// The default text is "maybe" without a code-model field; otherwise it is "true" or
			// "false" depending on whether the field type belongs in the default fetch group.
			r.setDefText(field != null ? isDFGFieldByDefault() ? "true" : "false" : "maybe");

			return r;
		}

		public virtual bool isDefaultPersistentField()
		{
			bool r;

			if (field == null)
			{
				r = true; // should only occur for new fields not assigned to a class
			}
			else
			{
				// The project decides by data store name and code-model field.
				r = mdClass.getMdProject().isDefaultPersistentField(mdClass.getMdDataStore().getName(), field);
			}
			return r;
		}

		public virtual bool isDFGFieldByDefault()
		{
			bool r;

			if (field == null)
			{
				r = false; // should only occur for new fields not assigned to a class
			}
			else
			{
				// Decided purely by the declared type through the class's metadata utilities.
				r = mdClass.getMdutils().isDefaultFetchGroupType(field.getType());
			}
			return r;
		}

		public virtual void setDefaultFetchGroup(MdValue v)
		{
			setDefaultFetchGroupStr(v.getText());
		}

		public virtual void setDefaultFetchGroupStr(string s)
		{
			XmlUtils.setAttribute(element, "default-fetch-group", s);
		}

		public virtual void setIndexed(string aString)
		{
			// Writes the indexed attribute; getIndex reads it back as the raw text.
			XmlUtils.setAttribute(element, "indexed", aString);
			
		}

		public virtual string getIndex()
		{
			string r = element.getAttributeValue("indexed");
			return r;
		}

	

		/// <summary>
		/// True for primitive arrays, which are always embedded, or when the project treats the
		/// declared type as embedded by default.
		/// </summary>
		public virtual bool isEmbedded()
		{
			string embedded;
			bool r;

			if (isAlwaysEmbedded())
				r = true;
			else if (isDefaultEmbedded())
				r = true;
			else{
				embedded = null;
				r = (embedded != null && StringImpl.equals(embedded, "true"));
			}
			return r;
		}

		public virtual java.util.List getEmbeddedFields()
		{
			// Null until analyzePass2Ref has built the sub-field list for an embedded reference.
			java.util.List r = embeddedFields;
			return r;
		}

		public virtual bool isEmbeddedRef()
		{
			// && binds tighter than ||, so this is either an embedded reference field, or any
			// field whose resolved target's code-model type is a struct, even when isEmbedded is
			// false.
			bool r = isEmbedded() && category == CAT_REFERENCE || getRefClass() != null && getRefClass().getCls() != null && getRefClass().getCls().IsStruct();

			return r;
		}

		/// <summary>
		/// returns true if the project treats the field type as embedded by default.
		/// </summary>
		/// <returns></returns>
		public virtual bool isDefaultEmbedded()
		{
			// False while fieldType is unknown, i.e. before analyze or without a code-model field.
			bool r = fieldType != null && mdClass.getMdProject().isEmbeddedField(fieldType) ? true : false;
			return r;
		}

		public virtual bool isAlwaysEmbedded()
		{
			bool r = false;

			// getComponentType is only reached for the array category, where analyze set fieldType
			// to the array type, so a component type is present.
			if(category == CAT_ARRAY && getFieldType().getComponentType().isPrimitive())
			{
				r = true;
			}
			return r;
		}

		/// <summary>
		/// Return true if this type can have autoset selected for it.
		/// </summary>
		/// <returns></returns>
		public virtual bool isValidAutoSetField()
		{
			// Autoset is allowed only on non-key primitive-category fields whose type is
			// java.util.Date or one of int, short or byte.
			bool r;
			if (category != CAT_PRIMITIVE)
			{
				r = false; // id only valid for primitives
			}
			else
			{
				r = !isPrimaryKeyField() && (isJavaUtilDate() || isNumericAutoSetType());
			}
			return r;
		}

		public virtual bool isJavaUtilDate()
		{
			bool r = typeStr != null && StringImpl.equals(typeStr, "java.util.Date") ? true : false;
			return r;
		}

		public virtual bool isNumericAutoSetType()
		{
			// Exact text match on typeStr, so "long" or "java.lang.Integer" do not count.
			bool r = typeStr != null && (StringImpl.equals(typeStr, "int") || StringImpl.equals(typeStr, "short") || StringImpl.equals(typeStr, "byte")) ? true : false;
			return r;
		}

		public virtual bool isAutoSetCreated()
		{
			string autoset = getAutoSetStr();
			// Set on creation when the autoset text is "created" or "both".
			bool r = autoset != null && (StringImpl.equals(autoset, "created") || StringImpl.equals(autoset, "both")) ? true : false;
			return r;
		}

		public virtual void setAutoSetCreated(bool on)
		{
			// Nothing is written when the field is already in the requested state.
			if (on == isAutoSetCreated())
				return ;
			// Turning creation on over "modified" gives "both", otherwise "created"; turning it
			// off from "both" leaves "modified", otherwise the extension is cleared with null.
			string s = getAutoSetStr();
			if(on){
				if(StringImpl.equals("modified", s))
					s = "both";
				else
					s = "created";
			}else{
				if(StringImpl.equals("both", s))
					s = "modified";
				else
					s = null;
			}
			setAutoSetStr(s);
		}

		public virtual bool isAutoSetModified()
		{
			string autoset = getAutoSetStr();
			bool r = autoset != null && (StringImpl.equals(autoset, "modified") || StringImpl.equals(autoset, "both")) ? true : false;
			return r;
		}

		public virtual void setAutoSetModified(bool on)
		{
			if (on == isAutoSetModified())
				return ;
			// Mirror of setAutoSetCreated: "created" plus modified gives "both", and removing
			// modified from "both" leaves "created".
			string s = getAutoSetStr();
			if(on){
				if(StringImpl.equals("created", s))
					s = "both";
				else
					s = "modified";
			}else{
				if(StringImpl.equals("both", s))
					s = "created";
				else
					s = null;
			}
			setAutoSetStr(s);
		}
    
		public virtual string getAutoSetStr()
		{
			// Autoset lives in a vendor extension on the field element rather than in an
			// attribute.
			string r = XmlUtils.getExtension(element, AUTOSET);
			return r;
		}

		public virtual void setAutoSetStr(string s)
		{
			XmlUtils.setExtension(element, AUTOSET, s);
		}

		public virtual MdValue getAutoSet()
		{
			MdValue r;
            
			r = createMdValue(getAutoSetStr());
			r.setPickList(PickLists.AUTOSET);
			// "no" is shown when the extension is absent.
			r.setDefText("no");

			return r;
		}

		public virtual void setAutoSet(MdValue v)
		{
			setAutoSetStr(v.getText());


		}

		public virtual MdValue getNullIfNotFound()
		{
			// Read from the null-if-not-found extension on the field element and offered as a
			// boolean, "false" by default.
			MdValue r = createMdValue(XmlUtils.getExtension(element, NULL_IF_NOT_FOUND));
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setNullIfNotFound(MdValue v)
		{
			XmlUtils.setExtension(element, NULL_IF_NOT_FOUND, v.getText());
		}

		public virtual string getDependentStr()
		{
			string r = XmlUtils.getExtension(element, REF_DEPENDENT);
			return r;
		}

		public virtual bool getDependentBool()
		{
			string s = getDependentStr();
			// Only the exact text "true" counts; a missing extension or any other text gives
			// false.
			bool r = s != null && StringImpl.equals(s, "true") ? true : false;
			return r;
		}

		public virtual MdValue getDependent()
		{
			MdValue r = createMdValue(getDependentStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setDependent(MdValue v)
		{
			setDependentStr(v.getText());
		}

		public virtual void setDependentStr(string s)
		{
			XmlUtils.setExtension(element, REF_DEPENDENT, s);
		}

		public virtual string getKeysDependentStr()
		{
			string r = XmlUtils.getExtension(element, KEYS_DEPENDENT);
			return r;
		}

		public virtual bool getKeysDependentBool()
		{
			string s = getKeysDependentStr();
			// Same rule as getDependentBool, applied to the keys-dependent extension.
			bool r = s != null && StringImpl.equals(s, "true") ? true : false;
			return r;
		}

		public virtual MdValue getKeysDependent()
		{
			MdValue r = createMdValue(getKeysDependentStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setKeysDependent(MdValue v)
		{
			setKeysDependentStr(v.getText());
		}

		public virtual void setKeysDependentStr(string s)
		{
			XmlUtils.setExtension(element, KEYS_DEPENDENT, s);
		}


		/// <summary>
		/// Get the type of the collection element as set on the field.
		/// </summary>
		/// <returns>string</returns>
		public virtual string getColElementTypeStrRaw()
		{
			// Read from the code-model field, not from the XML, so a code-model field must be set
			// before this is called.
			string r = field.getCollectionItemType();
			return r;
		}

		/// <summary>
		/// Get the type of the collection element, or the default if not set.
		/// </summary>
		/// <returns>string</returns>
		public virtual string getColElementTypeStr()
		{
			// The explicit item type wins; when it is absent the generic element argument from the
			// code model is used, e.g. a List of Order declared with generics yields the name of
			// Order.
			string r = getColElementTypeStrRaw();

			if (r == null && field != null)
			{
				OpenAccess.Sdk.CodeModelWrapper.Class paramClass = MetaDataUtils.getGenericElementType(field);
				// check if generics are supported and they are used
				r = paramClass == null ? null : paramClass.getName();
			}
			return r;
		}

		/// <summary>
		/// Get the type of the array element, or the default if not set.
		/// </summary>
		/// <returns>string</returns>
		public virtual string getArrayElementTypeStr()
		{
			string r;
			if (field == null)
			{
				r = null;
			}
			else
			{
				// The component type name of the declared type, or null when that type has no
				// component type.
				OpenAccess.Sdk.CodeModelWrapper.Class c = field.getType().getComponentType();
				r = c != null ? StringImpl.toString(c.getName()) : null;
			}
			return r;
		}

		/// <summary>
		/// Collection element type.
		/// </summary>
		/// <returns>MdValue</returns>
		public virtual MdValue getColElementType()
		{
			// When the code model reports a generic element type an MdGenericValue carries it as
			// the default, otherwise an MdElementValue over the owning package is returned.
			string s = getColElementTypeStrRaw();

			OpenAccess.Sdk.CodeModelWrapper.Class defC = field != null ? MetaDataUtils.getGenericElementType(field) : null;
			MdValue r;
            
			if (defC == null)
			{
				r = new MdElementValue(s, mdClass.getMdPackage());
			}
			else
			{
				r = new MdGenericValue(s, mdClass.getMdPackage(), defC);
			}

			return r;
		}

		public virtual void setColElementType(MdValue v)
		{
			// Written to the code-model field rather than to the XML element.
			field.setCollectionItemType(v.getText());
			setColInverseStr(null); // if inverse is set then reset it since its element type must match us
            
			if (getColElementTypeMdClass() == null) // if the element type is unknown then set dependent false
			{
				setDependentStr(null);
			}
		}

		public virtual MdClass getColElementTypeMdClass()
		{
			string elem = getColElementTypeStr();
			// Resolved through the owning class's findClass; null when no element type is known or
			// it does not resolve.
			MdClass r = elem != null ? getMdClass().findClass(elem) : null;
			return r;
		}

		public virtual MdClass getElementTypeMdClass()
		{
			// Unlike the collection-only variant, getElementTypeStr chooses by category:
			// collection element, map value or array component.
			string elem = getElementTypeStr();
			MdClass r = elem != null ? getMdClass().findClass(elem) : null;
			return r;
		}

		public virtual string getColEmbeddedElementStr()
		{
			// The embedded-element attribute on the collection child element.
			string r = XmlUtils.getAttribute(element, "collection", "embedded-element");
			return r;
		}

		public virtual void setColEmbeddedElementStr(string s)
		{
			XmlUtils.setAttribute(element, "collection", "embedded-element", s);
		}

		public virtual MdValue getColEmbeddedElement()
		{

			MdValue r = createMdValue(getColEmbeddedElementStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setColEmbeddedElement(MdValue v)
		{
			setColEmbeddedElementStr(v.getText());
		}

		public virtual string getKeyQType()
		{
			string keyType = getKeyTypeStr();
			// A name without a dot is qualified with this package, e.g. "Order" in package "a.b"
			// becomes "a.b.Order"; names with a dot and null are returned unchanged.
			string r = keyType == null || StringImpl.indexOf(keyType, '.') >= 0 ? keyType : getMdClass().getMdPackage().getName() + (".") + keyType;
			return r;
		}

		public virtual string getKeyTypeStrRaw()
		{
			// Read from the code-model field, which must be set.
			string r = field.getMapKeyType();
			return r;
		}

		public virtual string getKeyTypeStr()
		{
			// Same fallback as getColElementTypeStr, but taking the generic key argument.
			string keyType = getKeyTypeStrRaw();

			if (keyType == null && field != null)
			{
				OpenAccess.Sdk.CodeModelWrapper.Class paramClass = MetaDataUtils.getGenericKeyType(field);
				// check if generics are supported and they are used
				keyType = paramClass == null ? null : paramClass.getName();
			}
			return keyType;
		}
		
		public virtual MdValue getKeyType()
		{
			string s = getKeyTypeStrRaw();

			// Generic key type as default when known, otherwise a plain MdElementValue over the
			// package.
			OpenAccess.Sdk.CodeModelWrapper.Class defC = field != null ? MetaDataUtils.getGenericKeyType(field) : null;
			MdValue r;
            
			if (defC == null)
			{
				r = new MdElementValue(s, mdClass.getMdPackage());
			}
			else
			{
				r = new MdGenericValue(s, mdClass.getMdPackage(), defC);
			}
            
			return r;
		}

		public virtual void setKeyType(MdValue v)
		{
			// Written to the code-model field rather than to the XML element.
			field.setMapKeyType(v.getText());
		}

		public virtual string getEmbeddedKeyStr()
		{
			// The embedded-key attribute on the map child element.
			string r = XmlUtils.getAttribute(element, "map", "embedded-key");
			return r;
		}

		public virtual void setEmbeddedKeyStr(string s)
		{
			XmlUtils.setAttribute(element, "map", "embedded-key", s);
		}

		public virtual MdValue getEmbeddedKey()
		{
			MdValue r = createMdValue(getEmbeddedKeyStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setEmbeddedKey(MdValue v)
		{
			setEmbeddedKeyStr(v.getText());
		}

		public virtual string getValueTypeStrRaw()
		{
			string r = field.getMapValueType();
			return r;
		}
		
		public virtual string getValueTypeStr()
		{
			// Same fallback pattern, using the generic value argument when no explicit value type
			// is set.
			string  valueType = getValueTypeStrRaw();

			if (valueType == null && field != null)
			{
				OpenAccess.Sdk.CodeModelWrapper.Class paramClass = MetaDataUtils.getGenericValueType(field);
				// check if generics are supported and they are used
				valueType = paramClass == null ? null : paramClass.getName();
			}
			return valueType;
		}

		public virtual MdValue getValueType()
		{
			string s = getValueTypeStrRaw();

			// Generic value type as default when known, otherwise a plain MdElementValue over the
			// package.
			OpenAccess.Sdk.CodeModelWrapper.Class defC = field != null ? MetaDataUtils.getGenericValueType(field) : null;
			MdValue r;
            
			if (defC == null)
			{
				r = new MdElementValue(s, mdClass.getMdPackage());
			}
			else
			{
				r = new MdGenericValue(s, mdClass.getMdPackage(), defC);
			}
            
			return r;
		}

		public virtual void setValueTypeStr(string s)
		{
			// Writes the value-type attribute on the map child element.
			XmlUtils.setAttribute(element, "map", "value-type", s);
		}

		public virtual void setValueType(MdValue v)
		{
			// Written to the code-model field rather than to the XML element.
			field.setMapValueType(v.getText());
		}

		public virtual string getEmbeddedValueStr()
		{
			// The embedded-value attribute on the map child element.
			string r = XmlUtils.getAttribute(element, "map", "embedded-value");
			return r;
		}

		public virtual void setEmbeddedValueStr(string s)
		{
			XmlUtils.setAttribute(element, "map", "embedded-value", s);
		}

		public virtual MdValue getEmbeddedValue()
		{
			MdValue r = createMdValue(getEmbeddedValueStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setEmbeddedValue(MdValue v)
		{
			setEmbeddedValueStr(v.getText());
		}

		public virtual string getArrayEmbeddedElementStr()
		{
			// The embedded-element attribute on the array child element.
			string r = XmlUtils.getAttribute(element, "array", "embedded-element");
			return r;
		}

		public virtual void setArrayEmbeddedElementStr(string s)
		{
			XmlUtils.setAttribute(element, "array", "embedded-element", s);
		}

		public virtual MdValue getArrayEmbeddedElement()
		{
			MdValue r = createMdValue(getArrayEmbeddedElementStr());
			r.setPickList(PickLists.BOOLEAN);
			r.setDefText("false");
			return r;
		}

		public virtual void setArrayEmbeddedElement(MdValue v)
		{
			setArrayEmbeddedElementStr(v.getText());
		}

		/// <summary>
		/// Returns the default value for ordered (true for ordered types)
		/// </summary>
		/// <returns></returns>
		public virtual bool getColOrderedDefault()
		{
			// Ordered by default only for collection-category fields whose declared type is a
			// list.
			bool r = category == CAT_COLLECTION && fieldType != null && fieldType.IsList();

			return r;
		}

		public virtual bool getColOrderedBool()
		{
			string s = getColOrderedStr();
			
			// Explicit text wins, with only "true" counting as true; missing text falls back to
			// the list default.
			bool r = s != null ? StringImpl.equals(s, "true") : getColOrderedDefault();

			return r;
		}

		public virtual string getColOrderedStr()
		{
			// The ordered extension nested under the collection child; the array variant below
			// reads the array child instead.
			string r = XmlUtils.getExtension(element, "collection", ORDERED);
			return r;
		}

		public virtual string getArrayOrderedStr()
		{
			string r = XmlUtils.getExtension(element, "array", ORDERED);
			return r;
		}

		public virtual void setColOrderedStr(string s)
		{
			XmlUtils.setExtension(element, "collection", ORDERED, s);
		}

		public virtual void setArrayOrderedStr(string s)
		{
			XmlUtils.setExtension(element, "array", ORDERED, s);
		}

		public virtual void setOrderedStr(string s)
		{
			// Only collections and arrays carry ordering; other categories ignore the call.
			switch (category)
			{
				case CAT_COLLECTION:
					setColOrderedStr(s);
					break;

				case CAT_ARRAY:
					setArrayOrderedStr(s);
					break;
			}
		}

		public virtual string getOrderedStr()
		{
			string r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColOrderedStr();
					break;

				case CAT_ARRAY:
					r = getArrayOrderedStr();
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		private MdValue getColOrdered()
		{
			MdValue r = createMdValue(getColOrderedStr());
			bool defOrdered = getColOrderedDefault();
			// For non-list collections the pick list offers only false, so ordering cannot be
			// switched on there, and the default text follows the computed default.
			r.setPickList(!defOrdered ? PickLists.FALSE : PickLists.BOOLEAN);
			r.setDefText(!defOrdered ? "false" : "true");

			return r;
		}

		private void setColOrdered(MdValue v)
		{
			setColOrderedStr(v.getText());
		}

		public virtual string getColInverseStr()
		{
			// The inverse extension nested under the collection child element.
			string r = XmlUtils.getExtension(element, "collection", INVERSE);
			return r;
		}

		public virtual void setColInverseStr(string s)
		{
			XmlUtils.setExtension(element, "collection", INVERSE, s);
		}

		public virtual void setInverseStr(string s)
		{
			switch (category)
			{
				case CAT_COLLECTION:
					setColInverseStr(s);
					break;

				case CAT_ARRAY:
					setArrayInverseStr(s);
					break;
			}
		}

		public virtual void setArrayInverseStr(string s)
		{
			XmlUtils.setExtension(element, "array", INVERSE, s);
		}

		private MdValue getColInverse()
		{
			string elemType = getColElementTypeStr();
			// The value is built over the element class (null when the element type is unknown)
			// and this class's qualified name.
			MdValue r = new MdFieldValue(getColInverseStr(), elemType != null ? mdClass.getMdPackage().findClass(elemType) : null, mdClass.getQName(), true);

			return r;
		}

		private void setColInverse(MdValue v)
		{
			setColInverseStr(v.getText());
		}
	
		/// <summary>
		/// Return an MdValue for the 1-M inverse side of this field
		/// </summary>
		/// <returns></returns>
		public virtual MdValue getInverseOneToMany()
		{
			MdValue r;
			// Holds the current inverse text, which getInverseStr picks by category.
			r = new MdValue(getInverseStr());
			java.util.List pl = new java.util.ArrayList(10);
			// "{auto}" heads the pick list, followed by the names of the candidate reference
			// fields.
			pl.add("{auto}");

			java.util.Iterator  it = getPossibleOneToManyInverseFields().iterator();
			// The name is appended in the loop's increment step, after the body has cast the
			// element, so each candidate is added exactly once.
			for (MdField field;it.hasNext();pl.add(field.getName())){
				field = (MdField)it.next();
			}

			r.setPickList(pl);
			
			return r;
		}

		/// <summary>
		/// Walks the element class and then each persistent superclass, keeping non-embedded
		/// reference fields that point exactly at this class.
		/// </summary>
		public virtual java.util.List getPossibleOneToManyInverseFields()
		{
			java.util.ArrayList list = new java.util.ArrayList();

			MdClass clsThis = getMdClass();
			for (MdClass clsTarget = getElementTypeMdClass();clsTarget != null;clsTarget = clsTarget.getPcSuperclassMdClass()){
				java.util.List fields = clsTarget.getFieldList();
				for (int i = 0,n = fields.size(); i < n; i++)
				{
					MdField f = (MdField)fields.get(i);
					if (f.getCategory() == CAT_REFERENCE && 
						((MdField)f).getRefClass() == clsThis && !(f.isEmbeddedRef()))
					{
						// A candidate qualifies when no collection claims it as its inverse, or
						// when the claiming collection is this field.
						MdField fieldMM = ((MdField)f).getFieldWeAreInverseFor();
						if (fieldMM == null || fieldMM == this)
						{
							list.add(f);
						}
					}
				}
			}
			return list;
		}

		public virtual void setInverseOneToMany(MdValue v)
		{
			// setColInverse is private, so collections go through this instance; arrays write the
			// array inverse extension.
			MdField f = this;
			switch (category)
			{
				case CAT_COLLECTION:
					f.setColInverse(v);
					break;

				case CAT_ARRAY:
					setArrayInverse(v);
					break;
			}		
		}

	
		public virtual void setInverseOneToMany(string v)
		{
			// String form of the same dispatch, writing the inverse extension directly.
			switch (category)
			{
				case CAT_COLLECTION:
					setColInverseStr(v);
					break;

				case CAT_ARRAY:
					setArrayInverseStr(v);
					break;
			}		
		}
	
		public virtual string getColInverseOneToManyLabel()
		{
			// The label names the element class, falling back to the raw element type string and
			// then to the literal "element-type".
			MdClass clsTarget = getElementTypeMdClass();
			string name;
			if (clsTarget != null)
			{
				name = clsTarget.getName();
			}
			else
			{
				name = getElementTypeStr();
				if(name == null)
					name = "element-type";
			}
			string r = "Reference field on " + name + " to use to complete the collection";
			
			return r;
		}

		public virtual string getOtherSideOfManyToManyLabel()
		{
			MdClass clsTarget = getElementTypeMdClass();
			// Uses the element class name, or the raw element type string when the class does not
			// resolve.
			string name = clsTarget != null ? clsTarget.getName() : getElementTypeStr();
			string r = "Collection field on " + name + " side of the many-to-many" ;
			
			return r;
		}


		public virtual MdValue getOtherSideOfManyToMany()
		{
			// An inverse on this side wins; otherwise the other side is the collection on the
			// element class whose inverse names this field.
			string um = getColInverseStr();
			if (um == null)
			{
				MdField f = findCollectionFieldWithInverse();
				um = f != null ? f.getName() : null;
			}
			string elemType = getColElementTypeStr();
			MdValue r = new MdFieldValue(um, elemType != null ? mdClass.getMdPackage().findClass(elemType) : null, mdClass.getQName(), true);

			return r;
		}

		public virtual void setOtherSideOfManyToMany(MdValue v)
		{
			// When this side already holds the inverse extension it is simply rewritten; otherwise
			// the inverse is moved onto the chosen field of the element class.
			string s = v.getText();

			if (getColInverseStr() != null)
			{
				setColInverseStr(s);
			}
			else
			{
				MdClass elemT = getColElementTypeMdClass();
				MdField f = elemT != null ? elemT.findField(s) : null;
				if (f == null)
				{
					// An unknown field name is vetoed with MdVetoException before anything has
					// been changed.
					throw new MdVetoException("Field '" + s + "' not found on " + ((elemT != null) ? elemT.getName() : "element-type"));
				}
				
				// The previous partner's inverse is cleared before the new partner is pointed
				// here, so only one field on the element class names this field as its inverse.
				MdField oldInverse = findCollectionFieldWithInverse();
				if (oldInverse != null)
				{
					oldInverse.setColInverseStr(null);
				}
				f.setColInverseStr(getName());
			}
		}

		/// <summary>
		/// Resolves the collection inverse name to a field on the element class, returning null at
		/// the first missing step.
		/// </summary>
		private MdField getColInverseField()
		{
			string elemType = getColElementTypeStr();
			if (elemType == null)
			{
				return null;
			}
			MdClass c = mdClass.findClass(elemType);
			if (c == null)
			{
				return null;
			}
			string name = getColInverseStr();
			return name != null ? c.findField(name) : null;
		}

		/// <summary>
		/// Same resolution for arrays, using the array component type as the element class.
		/// </summary>
		private MdField getArrayInverseField()
		{
			string elemType = getArrayElementTypeStr();
			if (elemType == null)
			{
				return null;
			}
			MdClass c = mdClass.findClass(elemType);
			if (c == null)
			{
				return null;
			}
			string name = getArrayInverseStr();
			return name != null ? c.findField(name) : null;
		}

		public virtual string getInverseJdbcIndexStr()
		{
			string r;
			// Only collections and arrays have an inverse index; other categories give null.
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColInverseJdbcIndexStr();
					break;

				case CAT_ARRAY:
					r = getArrayInverseJdbcIndexStr();
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		public virtual void setInverseJdbcIndexStr(string s)
		{
			switch (category)
			{
				case CAT_COLLECTION:
					setColInverseJdbcIndexStr(s);
					break;

				case CAT_ARRAY:
					setArrayInverseJdbcIndexStr(s);
					break;
			}
		}

		public virtual string getColInverseJdbcIndexStr()
		{
			// The index extension is nested under the inverse extension, which is nested under the
			// collection child.
			string r = XmlUtils.getExtension(element, "collection", INVERSE, INVERSE_JDBC_INDEX);
			return r;
		}

		public virtual string getArrayInverseJdbcIndexStr()
		{
			string r = XmlUtils.getExtension(element, "array", INVERSE, INVERSE_JDBC_INDEX);
			return r;
		}

		public virtual void setArrayInverseJdbcIndexStr(string s)
		{
			XmlUtils.setExtension(element, "array", INVERSE, INVERSE_JDBC_INDEX, s);
		}

		public virtual void setColInverseJdbcIndexStr(string s)
		{
			XmlUtils.setExtension(element, "collection", INVERSE, INVERSE_JDBC_INDEX, s);
		}

		public virtual MdValue getColInverseJdbcIndex()
		{
			// A free-text value: PickLists.NO is offered, any text is accepted, and "{auto}" is
			// shown when none is set.
			MdValue r = new MdValue(getColInverseJdbcIndexStr());
			r.setPickList(PickLists.NO);
			r.setDefText("{auto}");
			r.setOnlyFromPickList(false);

			return r;
		}
    
		public virtual void setColInverseJdbcIndex(MdValue v)
		{
			setColInverseJdbcIndexStr(v.getText());
		}

		/// <summary>
		/// In a many-to-many the index setting lives on whichever side holds the inverse extension:
		/// this side when it has one, otherwise the partner from getFieldWeAreInverseFor, and null
		/// when neither exists.
		/// </summary>
		public virtual MdValue getColInverseJdbcIndexMM()
		{
			MdValue r;

			if (getColInverseStr() != null)
			{
				r = getColInverseJdbcIndex();
			}
			else
			{
				MdField fieldMM = getFieldWeAreInverseFor();
				r = fieldMM != null ? fieldMM.getColInverseJdbcIndex() : null;
			}
			return r;
		}
	
		public virtual void setColInverseJdbcIndexMM(MdValue v)
		{
			// Writes to the same side the getter reads; with no inverse here and no partner
			// nothing is written.
			if (getColInverseStr() != null)
			{
				setColInverseJdbcIndex(v);
			}
			else
			{
				MdField fieldMM = getFieldWeAreInverseFor();
				if (fieldMM != null)
				{
					fieldMM.setColInverseJdbcIndex(v);
				}
			}
		}
	
		public virtual string getJdbcColLinkTableNameStr()
		{
			// The table name extension nested under the link-table extension under the collection
			// child.
			string r = XmlUtils.getExtension(element, "collection", JDBC_LINK_TABLE, JDBC_TABLE_NAME);
			return r;
		}

		public virtual MdValue getJdbcColLinkTableName()
		{
			MdValue r = createMdValue(getJdbcColLinkTableNameStr());
			// The resolved link table name is the default; when database metadata is loaded the
			// choice is limited to existing table names, compared without case, with a warning on
			// error.
			r.setDefText(linkTable != null ? linkTable.name : null);
			r.setOnlyFromPickList(false);
			if (MdClass.getDatabaseMetaData() != null)
			{
				r.setCaseSensitive(false);
				r.setWarningOnError(true);
				r.setOnlyFromPickList(true);
				r.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
			}

			return r;
		}

		public virtual MdElement getLinkTableElement()
		{
			// The link table extension is looked for directly under the field element first and
			// then under its collection child; null when neither has one.
			MdElement elem = XmlUtils.findExtension(element, JDBC_LINK_TABLE);
			if (elem == null)
			{
				elem = (MdElement)element.getChild("collection");
				if (elem != null)
				{
					elem = XmlUtils.findExtension(elem, JDBC_LINK_TABLE);
				}
			}
			return elem;
		}

		public virtual void setJdbcColLinkTableName(MdValue v)
		{
			XmlUtils.setExtension(element, "collection", JDBC_LINK_TABLE, JDBC_TABLE_NAME, v.getText());
		}

		public virtual MdValue getArrayOrdered()
		{
			MdValue r = createMdValue(getArrayOrderedStr());
			r.setPickList(PickLists.BOOLEAN);
			// Arrays default to ordered "true", unlike collections, whose default depends on the
			// list type.
			r.setDefText("true");

			return r;
		}

		public virtual void setArrayOrdered(MdValue v)
		{
			setArrayOrderedStr(v.getText());
		}

		public virtual string getArrayInverseStr()
		{
			string r = XmlUtils.getExtension(element, "array", INVERSE);
			return r;
		}

		public virtual MdValue getArrayInverse()
		{
			string elemType = getArrayElementTypeStr();
			MdValue r = new MdFieldValue(getArrayInverseStr(), elemType != null ? mdClass.getMdPackage().findClass(elemType) : null, mdClass.getQName(), true);

			return r;
		}

		public virtual void setArrayInverse(MdValue v)
		{
			setArrayInverseStr(v.getText());
		}

		public virtual MdValue getArrayInverseJdbcIndex()
		{
			MdValue r = new MdValue(getArrayInverseJdbcIndexStr());
			r.setPickList(PickLists.NO);
			r.setDefText("{auto}");
			r.setOnlyFromPickList(false);
			return r;
		}

		public virtual void setArrayInverseJdbcIndex(MdValue v)
		{
			setArrayInverseJdbcIndexStr(v.getText());
		}

		public virtual string getJdbcArrayLinkTableNameStr()
		{
			// The table name extension under the link-table extension under the array child.
			string r = XmlUtils.getExtension(element, "array", JDBC_LINK_TABLE, JDBC_TABLE_NAME);
			return r;
		}

		public virtual MdValue getJdbcArrayLinkTableName()
		{
			MdValue r = createMdValue(getJdbcArrayLinkTableNameStr());
			// Same default and database-driven pick list as the collection variant.
			r.setDefText(linkTable != null ? linkTable.name : null);
			r.setOnlyFromPickList(false);
			if (MdClass.getDatabaseMetaData() != null)
			{
				r.setCaseSensitive(false);
				r.setWarningOnError(true);
				r.setOnlyFromPickList(true);
				r.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
			}
			return r;
		}

		public virtual void setJdbcArrayLinkTableName(MdValue v)
		{
			XmlUtils.setExtension(element, "array", JDBC_LINK_TABLE, JDBC_TABLE_NAME, v.getText());
		}

		public virtual string getJdbcMapLinkTableNameStr()
		{
			// The table name extension under the link-table extension under the map child.
			string r = XmlUtils.getExtension(element, "map", JDBC_LINK_TABLE, JDBC_TABLE_NAME);
			return r;
		}

		public virtual MdValue getJdbcMapLinkTableName()
		{
			MdValue r = createMdValue(getJdbcMapLinkTableNameStr());
			r.setDefText(linkTable != null ? linkTable.name : null);
			r.setOnlyFromPickList(false);
			if (MdClass.getDatabaseMetaData() != null)
			{
				r.setCaseSensitive(false);
				r.setWarningOnError(true);
				r.setOnlyFromPickList(true);
				r.setPickList(MdClass.getDatabaseMetaData().getAllTableNames());
			}
			return r;
		}

		public virtual void setJdbcMapLinkTableName(MdValue v)
		{
			XmlUtils.setExtension(element, "map", JDBC_LINK_TABLE, JDBC_TABLE_NAME, v.getText());
		}

		public virtual void setJdbcUseJoin(MdValue v)
		{
			setJdbcUseJoinStr(v.getText());
		}

		public virtual void setJdbcUseJoinStr(string s)
		{
			// The use-join extension lives directly on the field element.
			XmlUtils.setExtension(element, JDBC_USE_JOIN, s);
		}

		public virtual string getJdbcUseJoinStr()
		{
			string r = XmlUtils.getExtension(element, JDBC_USE_JOIN);
			return r;
		}

		public virtual MdValue getJdbcUseJoin()
		{
			MdValue r = createMdValue(getJdbcUseJoinStr());
			r.setPickList(PickLists.JDBC_USE_JOIN);
			string def;
			// Non-references default to "no".
			if (category != CAT_REFERENCE)
			{
				def = "no";
			}
			else
			{
				// For references, "outer" when the field is explicitly in the default fetch group,
				// "no" when the target is unresolved, else the target class's own use-join
				// setting, falling back to "outer".
				string df = getDefaultFetchGroupStr();
				if (df != null && StringImpl.equals(df, "true"))
				{
					def = "outer";
				}
				else if (refClass == null)
				{
					def = "no";
				}
				else
				{
					def = refClass.getJdbcUseJoinStr();
					if (def == null)
						def = "outer";
				}
			}
			r.setDefText(def);
			return r;
		}

		public virtual MdValue getFetchGroup()
		{
			// Pick list of the owning class's fetch group names, in the class's list order.
			MdValue r = createMdValue(XmlUtils.getExtension(element, FETCH_GROUP));
			java.util.List pl = mdClass.getFetchGroupList();
			int n = pl.size();
			java.util.ArrayList names = new java.util.ArrayList(n);
			for (int i = 0; i < n; i++)
			{
				MdFetchGroup fg = (MdFetchGroup)pl.get(i);
				names.add(fg.getName());
			}
			r.setPickList(names);
			return r;
		}

		public virtual void setFetchGroup(MdValue v)
		{
			setFetchGroupStr(v.getText());
		}

		public virtual void setFetchGroupStr(string s)
		{
			XmlUtils.setExtension(element, FETCH_GROUP, s);
		}

		public virtual string getJdbcConstraintStr()
		{
			string r = XmlUtils.getExtension(element, JDBC_CONSTRAINT);
			return r;
		}

		public virtual MdValue getJdbcConstraint()
		{
			MdValue r = createMdValue(getJdbcConstraintStr());
			r.setPickList(PickLists.NO);
			// Free text with "auto" shown as the default.
			r.setDefText("auto");
			r.setOnlyFromPickList(false);
			return r;
		}

		public virtual void setJdbcConstraint(MdValue v)
		{
			setJdbcConstraintStr(v.getText());
		}

		public virtual void setJdbcConstraintStr(string s)
		{
			XmlUtils.setExtension(element, JDBC_CONSTRAINT, s);
		}

		public virtual int compareTo(System.Object o)
		{
			// Key fields sort before non-key fields; two key or two non-key fields compare by
			// name, e.g. key "id" before "amount", and "amount" before "name"; a non-MdField
			// argument fails the cast.
			MdField mdo = (MdField)o;
			int r;
			if (isPrimaryKeyField())
			{
				if (!mdo.isPrimaryKeyField())
				{
					r = -1;
					return r;
				}
			}
			else if (mdo.isPrimaryKeyField())
			{
				r = 1;
				return r;
			}
			string thisName = getName();
			string otherName = mdo.getName();
			// Two null names compare equal and a null name sorts before any named field.
			if (thisName == null)
			{
				if (otherName == null)
				{
					r = 0;
				}
				else
				{
					r = -1;
				}
			}
			else if (otherName == null)
			{
				r = +1;
			}
			else
			{
				// Non-null names are compared with StringImpl.compareTo.
				r = StringImpl.compareTo(thisName, otherName);
			}
			return r;
		}

		public virtual int getCategory()
		{
			int r = this.category;

			return r;
		}

		public virtual int getCategoryWhenPersistent()
		{
			// The category the field would have if persistent, regardless of its current modifier;
			// it needs a code-model field.
			int r = mdClass.getFieldCategory(PM_PERSISTENT, field.getType());
			return r;
		}

		public virtual string getCategoryStr()
		{
			string r;
			// "?" for unknown, otherwise the text from MDStaticUtils.
			if (category == CAT_UNKNOWN)
			{
				r = "?";
			}
			else
			{
				r = com.valvirel.core.metadata.MDStaticUtils.toCategoryString(category);
			}
			return r;
		}

		/// <summary>
		/// Fully qualified element type or null if this a persistent collection or array and the element
		/// type is not set.
		/// </summary>
		/// <returns></returns>
		public virtual string getElementQType()
		{
			string elemType = getElementTypeStr();
			// Qualified the same way as getKeyQType: names without a dot get this package prefix.
			string r = elemType == null || StringImpl.indexOf(elemType, '.') >= 0 ? elemType : getMdClass().getMdPackage().getName() + (".") + elemType;
			return r;
		}


		/// <summary>
		/// Returns the value from the 'element-type' field.
		/// </summary>
		/// <returns>string</returns>
		public virtual string getElementTypeStr()
		{
			string r;
			// Maps use the value type, arrays the component type, and every other category gives
			// null.
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColElementTypeStr();
					break;

				case CAT_MAP:
					r = getValueTypeStr();
					break;

				case CAT_ARRAY:
					r = getArrayElementTypeStr();
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		public virtual MdValue getElementType()
		{
			MdValue r;
			// Only collections and maps offer an editable element type; arrays and other
			// categories get MdValue.NA.
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColElementType();
					break;

				case CAT_MAP:
					r = getValueType();
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}

		public virtual void setElementType(MdValue v)
		{
			switch (category)
			{
				case CAT_COLLECTION:
					setColElementType(v);
					break;

				case CAT_MAP:
					setValueType(v);
					break;
			}
		}

		public virtual MdElement getCollectionArrayOrMapElement()
		{
			MdElement r;
			// Returns the existing collection, array or map child, or null when it is absent or
			// the category has none; isManaged, setManaged and clearManaged rely on that null.
			switch (category)
			{
				case CAT_COLLECTION:
					r = (MdElement)element.getChild("collection");
					break;

				case CAT_ARRAY:
					r = (MdElement)element.getChild("array");
					break;

				case CAT_MAP:
					r = (MdElement)element.getChild("map");
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		public virtual MdValue getEmbeddedElement()
		{

			MdValue r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColEmbeddedElement();
					break;

				case CAT_ARRAY:
					r = getArrayEmbeddedElement();
					break;

				// For maps the embedded-value setting stands in for the embedded element.
				case CAT_MAP:
					r = getEmbeddedValue();
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}

		public virtual void setEmbeddedElement(MdValue v)
		{
			switch (category)
			{
				case CAT_COLLECTION:
					setColEmbeddedElement(v);
					break;

				case CAT_ARRAY:
					setArrayEmbeddedElement(v);
					break;

				case CAT_MAP:
					setEmbeddedValue(v);
					break;
			}
		}

		public virtual MdValue getOrdered()
		{
			MdField f = this;
			MdValue r;

			switch (category)
			{
				case CAT_COLLECTION:
					r = f.getColOrdered();
					break;

				case CAT_ARRAY:
					// Embedded arrays have no separate ordering and show MdValue.NA.
					r = !isEmbedded() ? getArrayOrdered() : MdValue.NA;
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}

		public virtual void setOrdered(MdValue v)
		{
			MdField f = this;
			switch (category)
			{
				case CAT_COLLECTION:
					f.setColOrdered(v);
					break;

				case CAT_ARRAY:
					setArrayOrdered(v);
					break;
			}
		}

		public virtual MdValue getInverse()
		{
			MdField f = this;
			MdValue r;

			switch (category)
			{
				case CAT_COLLECTION:
					r = f.getColInverse();
					break;

				case CAT_ARRAY:
					r = !isEmbedded() ? getArrayInverse() : MdValue.NA;
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}

		public virtual MdField getInverseField()
		{
			MdField f = this;
			// For collections without a resolvable inverse a FakeOne2ManyField stands in, so a
			// collection never yields null; arrays give the resolved inverse or null.
			MdField r;
			MdField fc;
			switch (category)
			{
				case CAT_COLLECTION:
					fc = f.getColInverseField();
					if (fc == null)
					{
						fc = new FakeOne2ManyField(this);
					}
					r = fc;
					break;

				case CAT_ARRAY:
					r = !isEmbedded() ? f.getArrayInverseField() : null;
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		public virtual string getInverseStr()
		{
			string r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColInverseStr();
					break;

				case CAT_ARRAY:
					// Embedded arrays have no inverse.
					r = !isEmbedded() ? getArrayInverseStr() : null;
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		public virtual void setInverse(MdValue v)
		{
			MdField f = this;
			switch (category)
			{
				case CAT_COLLECTION:
					f.setColInverse(v);
					break;

				case CAT_ARRAY:
					setArrayInverse(v);
					break;
			}
		}

		public virtual MdValue getInverseJdbcIndex()
		{
			MdValue r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColInverseJdbcIndex();
					break;

				case CAT_ARRAY:
					r = !isEmbedded() ? getArrayInverseJdbcIndex() : MdValue.NA;
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}


		public virtual void setInverseJdbcIndex(MdValue v)
		{
			switch (category)
			{
				case CAT_COLLECTION:
					setColInverseJdbcIndex(v);
					break;

				case CAT_ARRAY:
					setArrayInverseJdbcIndex(v);
					break;
			}
		}

		public virtual string getJdbcLinkTableNameStr()
		{
			string r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getJdbcColLinkTableNameStr();
					break;

				case CAT_ARRAY:
					// Only non-embedded arrays have a link table name.
					r = !isEmbedded() ? getJdbcArrayLinkTableNameStr() : null;
					break;

				case CAT_MAP:
					r = getJdbcMapLinkTableNameStr();
					break;

				default:
					r = null;
					break;
			}
			return r;
		}

		public virtual MdValue getJdbcLinkTableName()
		{
			MdValue r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getJdbcColLinkTableName();
					break;

				case CAT_ARRAY:
					// Embedded arrays show MdValue.NA for the link table name.
					r = !isEmbedded() ? getJdbcArrayLinkTableName() : MdValue.NA;
					break;

				case CAT_MAP:
					r = getJdbcMapLinkTableName();
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}
	
		public virtual void setJdbcLinkTableName(MdValue v)
		{
			switch (category)
			{
				case CAT_COLLECTION:

					setJdbcColLinkTableName(v);
					break;

				case CAT_ARRAY:

					setJdbcArrayLinkTableName(v);
					break;

				case CAT_MAP:

					setJdbcMapLinkTableName(v);
					break;
			}
		}

		private void checkColDb()
		{
		}

		public virtual string getColumnDefName()
		{
			// Null whenever the field has no single column.
			string r = col != null ? col.getDefName() : null;
			return r;
		}

		public virtual string getColumnNameStr()
		{
			string r = col != null ? col.getNameStr() : null;
			return r;
		}

		public virtual MdValue getColumnName()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				// The column name goes through fix; with database metadata loaded it is limited to
				// existing column names of the class table, taken from the explicit table name or
				// else the default table name.
				r = fix(col.getName());
				if (MdClass.getDatabaseMetaData() != null)
				{
					r.setCaseSensitive(false);
					r.setWarningOnError(true);
					r.setOnlyFromPickList(true);
					string table = mdClass.getJdbcTableNameStr();
					if (table == null)
					{
						table = mdClass.getDefTableName();
					}
					r.setPickList(MdClass.getDatabaseMetaData().getAllColumnNames(table));
				}
			}
			return r;
		}

		public virtual void setColumnName(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			// col must exist; getColumnName returns MdValue.NA for fields without a column.
			col.setName(v);
		}

		public virtual MdValue getJdbcType()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				// Each column property getter below returns MdValue.NA when col is null and
				// otherwise the column's value passed through fix.
				r = fix(col.getType());
			}
			return r;
		}

		public virtual void setJdbcType(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setType(v);
		}

		public virtual MdValue getSqlType()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				r = fix(col.getSqlType());
			}
			return r;
		}

		public virtual void setSqlType(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setSqlType(v);
		}

		public virtual string getSqlDDL()
		{
			string r;
			if (col == null)
			{
				// An empty string rather than null, so getMappingInfo appends nothing visible for
				// columnless fields.
				r = "";
			}
			else
			{
				r = col.getSqlDDL();
			}
			return r;
		}

		public virtual MdValue getLength()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				r = fix(col.getLength());
			}
			return r;
		}

		public virtual void setLength(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setLength(v);
		}

		public virtual MdValue getScale()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				r = fix(col.getScale());
			}
			return r;
		}

		public virtual void setScale(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setScale(v);
		}

		public virtual MdValue getConverter()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				r = fix(col.getJdbcConverter());
			}
			return r;
		}

		public virtual void setConverter(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setJdbcConverter(v);
		}

		public virtual MdValue getNulls()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				r = fix(col.getNulls());
			}
			return r;
		}

		public virtual void setNulls(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setNulls(v);
		}

		public virtual MdValue getShared()
		{
			MdValue r;
			if (col == null)
			{
				r = MdValue.NA;
			}
			else
			{
				r = fix(col.getShared());
			}
			return r;
		}

		public virtual void setShared(MdValue v)
		{
			MdField f = this;
			f.checkColDb();
			col.setShared(v);
		}

		/// <summary>
		/// Returns true if this is a reference to a persistent object with a composite primary key
		/// </summary>
		/// <returns></returns>
		public virtual bool isCompositePkRef()
		{
			bool r;
			// The target is looked up again from typeStr instead of refClass, so the result does
			// not depend on analyzePass2Ref having run; findCol relies on this during analyze.
			MdClass refClass = mdClass.getMdProject().findClass(typeStr);
			r = category == CAT_REFERENCE && refClass != null && refClass.isCompositePrimaryKey();

			return r;
		}

		/// <summary>
		/// Gets the column related to the field.
		/// </summary>
		/// <returns> MdColumn</returns>
		public virtual MdColumn getCol()
		{
			MdColumn r = this.col;
			return r;
		}

		/// <summary>
		/// Gets a value indicating the Field represents a foreign key collection
		/// or array field.
		/// </summary>
		/// <returns></returns>
		public virtual bool isForeignKeyCollectionOrArray()
		{
			// Any inverse name, as chosen by getInverseStr per category, counts; maps, references
			// and embedded arrays give false.
			bool r = getInverseStr() != null;
			return r;
		}

		/// <summary>
		/// Returns the collection or array field that this field is the inverse of
		/// in a many to many relationship.
		/// </summary>
		/// <returns></returns>
		public virtual MdField getFieldWeAreInverseFor()
		{
			// Looks on the target class (the reference target or the collection element class) for
			// a field whose inverse names this field, scanning from the end of the list.
			string name = getName();
			MdClass thisClass = getMdClass();
			string thisQ = null;
			if (thisClass != null)
			{
				thisQ = thisClass.getQName();
			}
			MdClass refClass = null;
			if (category == CAT_REFERENCE)
			{
				refClass = getRefClass();
			}
			else if (category == CAT_COLLECTION)
			{
				refClass = getColElementTypeMdClass();
			}
			MdField r = null;
			if (refClass != null && name != null && thisQ != null)
			{
				java.util.List fields = refClass.getFieldList();
				for (int i = fields.size() - 1; i >= 0; --i)
				{
					MdField field = (MdField)(fields.get(i));
					string inv = field.getInverseStr();
					// The match also requires that the candidate's collection inverse resolves to
					// this very object, so a different MdField with the same name does not count.
					if (inv != null && StringImpl.equals(inv, name) && this == field.getColInverseField())
					{
						r = field;
						break;
					}
				}
			}
			return r;
		}

		public override string ToString()
		{
			string r  = "Field " + getName();
			return r;
		}

		/// <summary>
		/// Returns true if the field is of this category, or the category is a primitive or
		/// externalized panel and the field is embedded.
		/// </summary>
		/// <param name="cat"></param>
		/// <returns></returns>
		public virtual bool isDisplayedForCategory(int cat)
		{
			bool r;
			// cat 0 shows every field; embedded fields also appear on the primitive and
			// externalized panels.
			if (cat == 0 || cat == category)
			{
				r = true;
			}
			else if (cat == CAT_PRIMITIVE || cat == CAT_EXTERNALIZED)
			{
				r = isEmbedded();
			}
			else
			{
				r = false;
			}
			return r;
		}

		public virtual string getColOrderingStr()
		{
			// The ordering extension nested under the collection child; the array variant reads
			// the array child.
			string r = XmlUtils.getExtension(element, "collection", PM_ORDER);
			return r;
		}

		public virtual void setColOrderingStr(string s)
		{
			XmlUtils.setExtension(element, "collection", PM_ORDER, s);
		}

		public virtual string getArrayOrderingStr()
		{
			string r = XmlUtils.getExtension(element, "array", PM_ORDER);
			return r;
		}

		public virtual void setArrayOrderingStr(string s)
		{
			XmlUtils.setExtension(element, "array", PM_ORDER, s);
		}

		public virtual void setOrderingStr(string s)
		{
			switch (category)
			{
				case CAT_COLLECTION:
					setColOrderingStr(s);
					break;

				case CAT_ARRAY:
					setArrayOrderingStr(s);
					break;
			}
		}

		public virtual string getOrderingStr()
		{
			string r;
			switch (category)
			{
				case CAT_COLLECTION:
					r = getColOrderingStr();
					break;

				case CAT_ARRAY:
					r = getArrayOrderingStr();
					break;

				default:
					// Other categories give "" rather than null, unlike getOrderedStr.
					r = "";
					break;
			}
			return r;
		}

		public virtual MdValue getOrdering()
		{
			MdField f = this;
			MdValue r;
		
			switch (category)
			{
				case CAT_COLLECTION:
					// Collections always offer ordering; embedded arrays show MdValue.NA.
					r = f.getOrdering("collection");
					break;

				case CAT_ARRAY:
					r = !isEmbedded() ? f.getOrdering("array") : MdValue.NA;
					break;

				default:
					r = MdValue.NA;
					break;
			}
			return r;
		}

		public virtual void setOrdering(MdValue v)
		{
			MdField f = this;
			switch (category)
			{
				case CAT_COLLECTION:
					f.setOrdering("collection", v);
					break;

				case CAT_ARRAY:
					f.setOrdering("array", v);
					break;
			}
		}

		private MdValue getOrdering(string nested)
		{
			// showOrderingField follows the explicit ordered text when one is set, otherwise the
			// ordered default; the default text then reads "{order by index in list}" or "{none}".
			MdValue r = createMdValue(XmlUtils.getExtension(element, nested, PM_ORDER));
			MdValue isOrdered = getOrdered();
			bool ordered = isOrdered.getBool();
			bool defOrdered = isOrdered.getDefBool();
			bool showOrderingField = isOrdered.getText() != null ? ordered : defOrdered;
			if (ordered || defOrdered)
			{
				r.setDefText(!showOrderingField ? "{none}" : "{order by index in list}");
				if (ordered)
				{
					// An explicitly ordered field is shown in red.
					r.setColor(java.awt.Color.red);
				}
			}
			else
			{
				// When neither the setting nor its default is ordered, "{none}" is shown and free
				// text is allowed.
				r.setDefText("{none}");
				r.setOnlyFromPickList(false);
			}

			return r;
		}

		#region Embedded nullIndicatorFields


		/// <summary>
		/// Pick list of sub-field names that can mark the embedded object as null: primitives
		/// always, and externalized or reference sub-fields only when this field is not an embedded
		/// reference; all other categories are skipped.
		/// </summary>
		public virtual MdValue getNullIndicatorField()
		{
			string nullIndName = null;
			java.util.ArrayList pickList = new java.util.ArrayList();
			if(embeddedFields != null)
			{
				java.util.Iterator it = embeddedFields.iterator();
				while(it.hasNext())
				{
					MdEmbeddedField embField = (MdEmbeddedField)it.next();
					int cat = embField.getCategory();
					switch(cat)
					{
						case CAT_COLLECTION:
						case CAT_ARRAY:
						case CAT_CLASS_ID:
						case CAT_DATASTORE_PK:
						case CAT_MAP:
						case CAT_ASSUMED_NOT_PERSISTENT:
						case CAT_VERSION:
						case CAT_TRANSACTIONAL:
							continue;
						case CAT_EXTERNALIZED:
						case CAT_POLY_REFERENCE:
						case CAT_REFERENCE:
							if(isEmbeddedRef())
								continue;
							break;
						case CAT_PRIMITIVE:
							break;
						default:
							continue;
					}
					pickList.add(embField.getName()); 
					// The first flagged sub-field becomes the value and any later flagged ones are
					// cleared, so after this getter runs at most one sub-field is flagged.
					if(embField.isNullIndicator())
					{
						if(nullIndName == null)
							nullIndName = embField.getName();
						else
							embField.setNullIndicator(false);
					}
				}
			}
			MdValue r = new MdValue(nullIndName);
			r.setPickList(pickList);
			r.setDefText("");
			r.setOnlyFromPickList(true);
			return r;
		}

		public virtual void setNullIndicatorField(MdValue value)
		{
			// Flags exactly the sub-field whose name equals the text and clears every other; text
			// matching no sub-field clears all flags.
			string s = value.getText();

			if(embeddedFields != null)
			{
				java.util.Iterator it = embeddedFields.iterator();
				while(it.hasNext())
				{
					MdEmbeddedField embField = (MdEmbeddedField)it.next();
					embField.setNullIndicator(StringImpl.equals(embField.getName(), s));
				}
			}
		}

		/// <summary>
		/// In this class a field is never a null indicator.
		/// </summary>
		public virtual bool isNullIndicator()
		{
			bool gotit = false;
			return gotit;
		}

		/// <summary>
		/// If an embedded field is a null indicator then we need to mark it in all the other embedded fields.
		/// </summary>
		/// <param name="nullInd"></param>
		public virtual void setNullIndicator(bool nullInd)
		{
		}

		public virtual string getNullIndicatorFieldLabel()
		{
			// Label text built from this field's name.
			string r = "This reference (" + getName() + ") is retrieved as null if this field is null in the db";
			return r;
		}
		#endregion Embedded nullIndicatorFields


		private void setOrdering(string nested, MdValue v)
		{
			// Writes the ordering extension under the given child, "collection" or "array".
			XmlUtils.setExtension(element, nested, PM_ORDER, v.getText());
		}


		public virtual void setClassMetaData(com.valvirel.core.metadata.ClassMetaData classMetaData)
		{
			// Null metadata clears fmd and jdbcField; otherwise findFieldMetaData resolves them
			// along with the link field and link table.
			if (classMetaData == null)
			{
				fmd = null;
				jdbcField = null;
			}
			else
			{
				findFieldMetaData(classMetaData);
			}

			//if this is an embedded reference then we must call this for its embedded fields.
			if (isEmbeddedRef() && embeddedFields != null)
			{
				// Each embedded sub-field resolves against the same class metadata.
				java.util.Iterator it = embeddedFields.iterator();
				while (it.hasNext())
				{
					MdEmbeddedField o = (MdEmbeddedField)it.next();
					o.setClassMetaData(classMetaData);
				}
			}

			// update child jdbc columns
			if (col == null)
			{
				// no DB col
			}
			else if (jdbcField == null)
			{
				// Without a resolved JDBC field the column is unlinked from any runtime column.
				col.setJdbcColumn(null);
			}
			else if (col != null && jdbcField.mainTableCols != null) // check for translate=no
			{
				// Only the first main-table column is linked; when there are no main-table columns
				// the column's previous link is left as it was.
				col.setJdbcColumn(jdbcField != null ? jdbcField.mainTableCols[0] : null);
			}
		}

		public virtual void findFieldMetaData(com.valvirel.core.metadata.ClassMetaData classMetaData)
		{
			// Field metadata is found by name; storeField is kept only when it is a JdbcField, and
			// a link collection field also supplies linkField and linkTable.
			this.fmd = findFieldMetaDataImpl(classMetaData);
			if (fmd != null && fmd.storeField is com.valvirel.core.jdbc.metadata.JdbcField)
			{
				this.jdbcField = (com.valvirel.core.jdbc.metadata.JdbcField)fmd.storeField;
			}
			else
			{
				this.jdbcField = null;
			}
			if (jdbcField is com.valvirel.core.jdbc.metadata.JdbcLinkCollectionField)
			{
				this.linkField = (com.valvirel.core.jdbc.metadata.JdbcLinkCollectionField)jdbcField;
				this.linkTable = linkField.linkTable;
			}
			else
			{
				this.linkField = null;
				this.linkTable = null;
			}
		}

		public virtual com.valvirel.core.metadata.FieldMetaData findFieldMetaDataImpl(com.valvirel.core.metadata.ClassMetaData classMetaData)
		{
			// Looked up by the XML name attribute; null when the class metadata has no such field.
			com.valvirel.core.metadata.FieldMetaData r = classMetaData.getFieldMetaData(getName());
			return r;
		}

		public virtual com.valvirel.core.jdbc.metadata.JdbcField getJdbcField()
		{
			com.valvirel.core.jdbc.metadata.JdbcField r = jdbcField;
			return r;
		}

		public virtual com.valvirel.core.jdbc.metadata.JdbcLinkCollectionField getJdbcLinkCollectionField()
		{
			com.valvirel.core.jdbc.metadata.JdbcLinkCollectionField r = linkField;
			return r;
		}

	

		public virtual bool fieldHasIndex()
		{
			OpenAccess.Sdk.CodeModelWrapper.Class c;

			bool r;
			// fieldType must be set; an array has an index unless embedded, any other type only
			// when the code model reports a list.
			if (getFieldType().getComponentType() != null)
			{
				r = isEmbedded() ? false : true;
			}
			else
			{
				c = getFieldType();
				r = c != null && c.IsList();
			}
			return r;
		}

		public virtual bool isPreserveOrder()
		{
			bool r;
			// For arrays, order is kept only when no ordering expression and no inverse is set and
			// the ordered text is missing or "true".
			if (category == CAT_ARRAY)
			{
				if (getArrayOrderingStr() != null ||
					getArrayInverseStr() != null)
				{
					r = false;
				}
				else
				{
					string s = getArrayOrderedStr();
					r = s == null || StringImpl.equals(s, "true");
				}
			}
			else
			{
				// Collections also need an indexed type, e.g. a list with no extensions gives
				// true, while the same list with an ordering expression gives false.
				if (getColOrderingStr() != null ||
					getColInverseStr() != null ||
					fieldHasIndex() == false)
				{
					r = false;
				}
				else
				{
					string s = getColOrderedStr();
					r = s == null || StringImpl.equals(s, "true");
				}
			}
			return r;
		}

		public virtual void initMdLinkTable(com.valvirel.core.jdo.tools.workbench.model.MdLinkTable link)
		{
			// Fills a link table editor from the link table extension (created when missing), the
			// resolved link table, the field name, a description, the owning class and the key and
			// value types; maps always pass false for preserving order.
			switch (category)
			{
				case CAT_MAP:
					link.init(findOrCreateLinkTableElement("map"), linkTable, getName(), "Link or join table holding the key and value for each entry in the map and a reference to the owning class", getMdClass(), getKeyTypeStr(), getValueTypeStr(), false, (com.valvirel.core.jdbc.metadata.JdbcMapField)getJdbcField());
					break;

				case CAT_COLLECTION:
					link.init(findOrCreateLinkTableElement("collection"), linkTable, getName(), "Link or join table holding the value for each element in the collection and a reference to the owning class", getMdClass(), null, getElementTypeStr(), isPreserveOrder(), getJdbcLinkCollectionField());
					break;

				case CAT_ARRAY:
					link.init(findOrCreateLinkTableElement("array"), linkTable, getName(), "Link or join table holding the value for each element in the array and a reference to the owning class", getMdClass(), null, getElementTypeStr(), isPreserveOrder(), getJdbcLinkCollectionField());
					break;
			}
		}

		public virtual MdElement findOrCreateLinkTableElement(string type)
		{
			// A missing child element is created only virtually: it gets the field element as
			// virtual parent but is not added to the field element here.
			MdElement colElem = (MdElement)element.getChild(type);
			if (colElem == null)
			{
				colElem = new MdElement(type);
				colElem.setVirtualParent(element);
			}

			// The link table extension is reused when present, otherwise created and added under
			// that child.
			MdElement linkElem = XmlUtils.findExtension(colElem,
				JDBC_LINK_TABLE);
			if (linkElem == null)
			{
				linkElem = XmlUtils.createExtension(
					JDBC_LINK_TABLE, colElem);
				colElem.addContent(linkElem);
			}
			return linkElem;
		}
	
		/// <summary>
		/// Change the DB related mappings to use the settings from the JdoClass metadata. Used
		/// by the wizard when a user wants to keep the existing mapping.
		/// </summary>
		public virtual void writeMappingsToMetaData()
		{
			// Writes exactly one kind of mapping, in this order: the single column, else a link
			// table for a link collection with no inverse, else polymorphic reference columns,
			// else plain reference columns.
			if (col != null)
			{
				col.writeNameToMetaData();
			}
			else if (linkTable != null && getInverseStr() == null)
			{
				MdLinkTable link = new MdLinkTable();
				initMdLinkTable(link);

				link.writeMappingsToMetaData();
			}
			else if (jdbcField is com.valvirel.core.jdbc.metadata.JdbcPolyRefField)
			{
				MdJdbcRef r = new MdJdbcRef();
				// Polymorphic references have no target class; their columns come from the
				// JdbcPolyRefField.
				r.init(getElement(), null, null, null, mdClass.getMdDataStore(), mdClass.getMdPackage(), ((com.valvirel.core.jdbc.metadata.JdbcPolyRefField)jdbcField).cols);
				r.writeMappingsToMetaData();
			}
			else if (jdbcField is com.valvirel.core.jdbc.metadata.JdbcRefField)
			{
				MdJdbcRef r = new MdJdbcRef();
				// Plain references pass the resolved target class and the main-table columns when
				// there are any.
				r.init(getElement(), null, refClass, null, mdClass.getMdDataStore(), mdClass.getMdPackage(), jdbcField != null ? jdbcField.mainTableCols : null);
				r.writeMappingsToMetaData();
			}
		}

		public virtual string getDialogHelp()
		{
			string r = null;

			return r;
		}

		public virtual OpenAccess.Sdk.CodeModelWrapper.Class getFieldType()
		{
			OpenAccess.Sdk.CodeModelWrapper.Class r = this.fieldType;
			return r;
		}

		public virtual string getTreeIcon()
		{
			MdField mmField;
			MdField oneMmField;
            
			string r;
			switch (category)
			{

				// Embedded references get the embedded icon, other references the plain reference
				// icon.
				case CAT_REFERENCE:
					if (isEmbeddedRef())
						r = ICON_EMBEDDED;
					else
						r = ICON_REF;
					break;

				case CAT_DATASTORE_PK:
					r = ICON_PRIMARY_KEY;
					break;

				case CAT_COLLECTION:
				case CAT_ARRAY:
					// Embedded arrays look like simple fields.
					if (category == CAT_ARRAY && isEmbedded())
					{
						r = ICON_SIMPLE;
					}
					else if (getInverseStr() != null)
					{
						// With an inverse, many-to-many when the inverse resolves to a collection,
						// otherwise one-to-many; for collections getInverseField never returns
						// null.
						mmField = getInverseField();
						if (mmField != null && mmField.getCategory() == CAT_COLLECTION)
						{
							r = ICON_MANY_TO_MANY;
						}
						else
						{
							r = ICON_ONE_TO_MANY;
						}
					}
					else
					{
						// Without an inverse, many-to-many when another collection names this
						// field as its inverse, otherwise a plain link table.
						oneMmField = getFieldWeAreInverseFor();
						if (oneMmField != null && oneMmField.getCategory() == CAT_COLLECTION)
						{
							r = ICON_MANY_TO_MANY;
						}
						else
						{
							r = ICON_LINK_TABLE;
						}
					}
					break;

				case CAT_MAP:
					r = ICON_MAP;
					break;

				case CAT_EXTERNALIZED:
					r = ICON_EXTERNALIZED;
					break;

				case CAT_VERSION:
					r = ICON_VERSION;
					break;

				case CAT_CLASS_ID:
					r = ICON_CLASS_ID;
					break;

				case CAT_PRIMITIVE:
					// Primitives marked as key through the code model show the key icon.
					r = isPrimaryKeyField() ? ICON_PRIMARY_KEY : ICON_SIMPLE;
					break;

				case CAT_TRANSACTIONAL:
					r = ICON_TRANSACTIONAL;
					break;

				case CAT_ASSUMED_NOT_PERSISTENT:
					r = ICON_NOT_PERSISTENT;
					break;

				case CAT_POLY_REFERENCE:
					r = ICON_POLYREF;
					break;

				default:
					r = ICON_UNKNOWN;
					break;
			}
			return r;
		}

		public virtual string getMappingInfo()
		{
			MdField f = this;
			string r;
			// Embedded references, transactional and not-persistent fields show no mapping text.
			if (isEmbeddedRef())
			{
				r = "";
			}
			else if (category == CAT_ASSUMED_NOT_PERSISTENT || category == CAT_TRANSACTIONAL)
			{
				r = "";
			}
			else if (category == CAT_COLLECTION || category == CAT_MAP || (category == CAT_ARRAY && !isEmbedded()))
			{
				// Maps never look for a collection inverse; for collections and arrays the inverse
				// is resolved through getColInverseField.
				MdField fm = null;
				if (category != CAT_MAP && getColInverseStr() != null)
				{
					fm = f.getColInverseField();
				}
				if (fm != null && fm.getCategory() == CAT_REFERENCE)
				{
					// A one-to-many backed by a reference shows the owning class's mapping info
					// joined by a dot to the reference field's own mapping info.
					r = fm.getMdClass().getMappingInfo() + ("." + fm.getMappingInfo());
				}
				else
				{
					// Otherwise the explicit link table name, or the resolved link table name, or
					// null.
					string linkTable = getJdbcLinkTableNameStr();
					if (linkTable == null && getJdbcLinkCollectionField() != null && getJdbcLinkCollectionField().linkTable != null)
					{
						linkTable = getJdbcLinkCollectionField().linkTable.name;
					}
					r = linkTable;
				}
			}
			else if (isCompositePkRef() || category == CAT_POLY_REFERENCE)
			{
				// Multi-column references list their column names.
				r = getColumnNames();
			}
			else
			{
				// Name fallback order: explicit column name, the column's default name, then
				// "{auto}", followed by a space and the DDL, e.g. "AMOUNT NUMERIC(10,2)".
				string mappedColName = getColumnNameStr();
				if (mappedColName == null)
				{
					mappedColName = getColumnDefName();
				}
				if (mappedColName == null)
				{
					mappedColName = "{auto}";
				}
				r = mappedColName + (" " + getSqlDDL());
			}
			return r;
		}

		public virtual string getColumnNames()
		{
			// Joins the main-table column names with ", ", e.g. "A, B"; null without a resolved
			// JDBC field or columns.
			com.valvirel.core.jdbc.metadata.JdbcColumn[] cols = jdbcField != null ? jdbcField.mainTableCols : null;
			string r;

			if (cols == null)
			{
				r = null;
			}
			else
			{
				java.lang.StringBuffer sb = new java.lang.StringBuffer();
				for (int i = 0; i < cols.Length; i++)
				{
					if (i > 0)
					{
						sb.append(',');
						sb.append(' ');
					}
					sb.append(cols[i].name);
				}
				r = sb.ToString();
			}
			return r;
		}

		/// <summary>
		///  Add any columns required to table.
		/// </summary>
		/// <param name="table"></param>
		public virtual void addColumnsToTable(com.valvirel.core.jdo.tools.workbench.model.MdTable table)
		{
			// A field with a single column adds it and records the table on it; columnless
			// references delegate to their embedded sub-fields or to an MdJdbcRef; other
			// columnless categories add nothing.
			if (col != null)
			{
				table.addCol(col);
				col.setTable(table);
			}
			else
			{
				switch (category)
				{
					case CAT_REFERENCE:
						if (isEmbeddedRef() && embeddedFields != null)
						{
							java.util.Iterator it = embeddedFields.iterator();
							while (it.hasNext())
							{
								MdEmbeddedField embeddedField = (MdEmbeddedField)it.next();
								embeddedField.addColumnsToTable(table);
							}
						}
						else
						{
							MdJdbcRef r = new MdJdbcRef();
							r.init(getElement(), table, refClass, null, mdClass.getMdDataStore(), mdClass.getMdPackage(), jdbcField != null ? jdbcField.mainTableCols : null);
							r.addColsToTable(table);
						}
					break;
					case CAT_POLY_REFERENCE:

						MdJdbcRef r2 = new MdJdbcRef();
						// Polymorphic columns are passed only when the JDBC field is a
						// JdbcPolyRefField, otherwise null.
						r2.init(getElement(), table, null, null, mdClass.getMdDataStore(), mdClass.getMdPackage(), !(jdbcField is com.valvirel.core.jdbc.metadata.JdbcPolyRefField) ? null : ((com.valvirel.core.jdbc.metadata.JdbcPolyRefField)jdbcField).cols);
						r2.addColsToTable(table);
						break;
				}
			}
		}

		public virtual java.lang.RuntimeException getFirstError()
		{
			// Errors come from the resolved field metadata; without it there is no error.
			java.lang.RuntimeException r = fmd != null ? fmd.getFirstError() : null;
			return r;
		}

		public virtual bool hasErrors()
		{
			bool r = fmd != null && fmd.hasErrors();
			return r;
		}

		public virtual string getErrorText()
		{
			string r = MdUtils.getErrorHtml(getFirstError());
			return r;
		}

		public virtual bool isManagedByDefault()
		{
			MdField f = this;
			bool r;

			// Arrays are never managed by default.
			if (category == CAT_ARRAY)
			{
				r = false;
			}
			else
			{
				MdDataStore ds = mdClass.getMdDataStore();
				// With an inverse, the data store's many-to-many flag applies when the inverse
				// resolves to a collection, otherwise its one-to-many flag; without one, only a
				// collection pointing back here gives the many-to-many flag, so maps end up false.
				if (getInverseStr() != null)
				{
					MdField inv = f.getColInverseField();
					if (inv != null && inv.getCategory() == CAT_COLLECTION)
					{
						r = ds.getManagedManyToManyBool();
					}
					else
					{
						r = ds.getManagedOneToManyBool();
					}
				}
				else
				{
					MdField fieldMM = getFieldWeAreInverseFor();
					if (fieldMM != null && fieldMM.getCategory() == CAT_COLLECTION)
					{
						r = ds.getManagedManyToManyBool();
					}
					else
					{
						r = false;
					}
				}
			}
			return r;
		}

		public virtual bool isManaged()
		{
			// Without a collection, array or map child the field is unmanaged and setManaged and
			// clearManaged do nothing.
			MdElement e = getCollectionArrayOrMapElement();
			bool r;
			if (e == null)
			{
				r = false;
			}
			else
			{
				string s = XmlUtils.getExtension(e, PM_MANAGED);
				// An explicit "true" or any other text decides; a missing extension falls back to
				// isManagedByDefault.
				r = s == null
					? isManagedByDefault()
					: StringImpl.equals("true", s);
			}
			return r;
		}

		public virtual void setManaged(bool on)
		{
			MdElement e = getCollectionArrayOrMapElement();
			if (e == null)
			{
				return ;
			}
			// An explicit text is written even when it matches the default; clearManaged writes
			// null to return to the default.
			XmlUtils.setExtension(e, PM_MANAGED, !on ? "false" : "true");
		}

		public virtual void clearManaged()
		{
			MdElement e = getCollectionArrayOrMapElement();
			if (e == null)
			{
				return ;
			}
			XmlUtils.setExtension(e, PM_MANAGED, (string)null);
		}


		/// <summary>
		/// Get the SCO factory to go with this field - can be null or overridden..
		/// </summary>
		/// <returns></returns>
		public virtual MdClassNameValue getScoFactory()
		{
			// When there is a data store, the default and the pick list come from it by field
			// type; any class name may still be typed.
			MdClassNameValue r = new MdClassNameValue(XmlUtils.getExtension(element, SCO_FACTORY));
			MdDataStore ds = mdClass.getMdDataStore();
			if (ds != null)
			{
				r.setDefText(ds.getDefaultSCOFactory(fieldType));
				r.setPickList(ds.getValidSCOFactoryList(fieldType));
			}
			r.setOnlyFromPickList(false);
			return r;
		}

		public virtual void setScoFactory(MdClassNameValue v)
		{
			XmlUtils.setExtension(element, SCO_FACTORY, v.getText());
		}

		/// <summary>
		/// This method returns true if the datastore that the field belongs to has mapped it
		/// in a way that implies that it is serialized in the db - such as a blob.
		/// </summary>
		/// <returns></returns>
		public virtual bool isPersistableOnlyUsingExternalization()
		{
			// The project decides from the data store name and the declared type.
			bool r = mdClass.getMdProject().isPersistableOnlyUsingExternalization(mdClass.getMdDataStore().getName(), fieldType);
			return r;
		}

		public virtual MdProject getProject()
		{
			MdProject r = mdClass.getMdDataStore().getProject();
			return r;
		}

		/// <summary>
		/// The externalizer to use to externalize the field.
		/// </summary>
		/// <returns></returns>
		public virtual MdClassNameValue getExternalizer()
		{
			// The default text is the project's default externalizer for this type, or
			// "SERIALIZED" when there is none.
			MdClassNameValue r = new MdClassNameValue(getExternalizerStr());
			r.setPickList(PickLists.EXTERNALIZER);
			r.setOnlyFromPickList(false);
			MdExternalizer defEx = getProject().getDefaultExternalizer(getTypeStr());
			if(defEx == null)
                r.setDefText("SERIALIZED");
			else
				r.setDefText(defEx.getExternalizerStr());
			return r;
		}


		public virtual void setExternalizer(MdClassNameValue v)
		{
			this.setExternalizerStr(v.getText());
		}

		public virtual string getExternalizerStr()
		{
			string r = XmlUtils.getExtension(element, EXTERNALIZER);
			return r;
		}

		public virtual void setExternalizerStr(string s)
		{
			// A non-null externalizer forces the persistent modifier first, which itself reruns
			// analyze, so the final analyze picks CAT_EXTERNALIZED; clearing it leaves the
			// modifier alone.
			if (s != null)
			{
				setPersistenceModifierInt(PM_PERSISTENT);
			}
			XmlUtils.setExtension(element, EXTERNALIZER, s);
			analyze();
		}

	
		/// <summary>
		/// swaps the link table and managed settings of this field with the provided field
		/// </summary>
		/// <param name="fieldMM"></param>
		public virtual void swapManyToManyAndInverse(MdField fieldMM)
		{
			// Moves the partner's link table under this field's child with its index keys swapped,
			// then moves the partner's managed extension here, and finally the inverse moves to
			// the partner; this field's child element must exist.
			moveLinkTable(fieldMM.getLinkTableElement(), getCollectionArrayOrMapElement());
			MdElement e2 = fieldMM.getCollectionArrayOrMapElement();
			if (e2 != null)
			{
				MdElement managedElement = XmlUtils.findExtension(e2, PM_MANAGED);
				if (managedElement != null)
				{
					managedElement.getParent().removeContent(managedElement);
					getCollectionArrayOrMapElement().addContent(managedElement);
				}
			}
			// change over the inverse links
			this.setInverseStr(null);
			// The partner's inverse is set to the name of this field's code-model field, so a
			// code-model field must be present.
			fieldMM.setInverseStr(field.getName());
		}

		public virtual void moveLinkTable(MdElement linkTableElement, MdElement newParent)
		{
			if (linkTableElement == null)
			{
				// Nothing happens when there is no link table extension to move.
				return ;
			}
			linkTableElement.getParent().removeContent(linkTableElement);
			// findOrCreateExtension ensures both index extensions exist; their keys are then
			// swapped so the extension that was forward is keyed reverse and the other way round,
			// describing the same columns from the new side.
			MdElement tableFwd = XmlUtils.findOrCreateExtension(linkTableElement,
				JDBC_TABLE_FWD_IND);
			MdElement tableRev = XmlUtils.findOrCreateExtension(linkTableElement, 
				JDBC_TABLE_REV_IND);
			if (tableFwd != null)
			{
				tableFwd.setAttribute("key",
					com.valvirel.core.metadata.parser.JdoExtension.toKeyString(
					JDBC_TABLE_REV_IND));
			}
			if (tableRev != null)
			{
				tableRev.setAttribute("key",
					com.valvirel.core.metadata.parser.JdoExtension.toKeyString(
					JDBC_TABLE_FWD_IND));
			}
			// Reattached under the new parent only after the keys have been swapped.
			newParent.addContent(linkTableElement);
		}


		/// <summary>
		/// The underscore-prefixed members expose this field through the IDE metadata interfaces;
		/// getters return the model objects directly, and setters cast the interface value back,
		/// failing with a cast exception for any other implementation.
		/// </summary>
		public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getColElementTypeMdClass()
		{
			OpenAccess.Sdk.IDEMetaData.IMdClass r = getColElementTypeMdClass();
			return r;
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getElementTypeMdClass()
		{
			OpenAccess.Sdk.IDEMetaData.IMdClass r = getElementTypeMdClass();
			return r;
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdField _getInverseField()
		{
			OpenAccess.Sdk.IDEMetaData.IMdField r = getInverseField();
			return r;
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdField _getFieldWeAreInverseFor()
		{
			OpenAccess.Sdk.IDEMetaData.IMdField r = getFieldWeAreInverseFor();
			return r;
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdClass _getMdClass()
		{
			OpenAccess.Sdk.IDEMetaData.IMdClass r = getMdClass();
			return r;
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcLinkTableName()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getJdbcLinkTableName();
			return r;
		}

		public virtual void _setJdbcLinkTableName(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcLinkTableName((MdValue)v);
		}

		public virtual void _initMdLinkTable(OpenAccess.Sdk.IDEMetaData.IMdLinkTable t)
		{
			initMdLinkTable((MdLinkTable)t);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getOtherSideOfManyToMany()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getOtherSideOfManyToMany();
			return r;
		}
		public virtual void _setOtherSideOfManyToMany(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setOtherSideOfManyToMany((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getDependent()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getDependent();
			return r;
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getKeysDependent()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getKeysDependent();
			return r;
		}

		public virtual void _setDependent(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setDependent((MdValue)v);
		}

		public virtual void _setKeysDependent(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setKeysDependent((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcUseJoin()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getJdbcUseJoin();
			return r;
		}
	
		public virtual void _setJdbcUseJoin(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcUseJoin((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcConstraint()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getJdbcConstraint();
			return r;
		}

		public virtual void _setJdbcConstraint(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcConstraint((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getColumnName()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getColumnName();
			return r;
		}

		public virtual void _setColumnName(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setColumnName((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcType()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getJdbcType();
			return r;
		}

		public virtual void _setJdbcType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setJdbcType((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getLength()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getLength();
			return r;
		}

		public virtual void _setLength(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setLength((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getScale()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getScale();
			return r;
		}

		public virtual void _setScale(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setScale((MdValue)v);
		}
	

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getNullValue()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getNullValue();
			return r;
		}

		public virtual void _setNullValue(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setNullValue((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getInverseOneToMany()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getInverseOneToMany();
			return r;
		}

		public virtual void _setInverseOneToMany(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setInverseOneToMany((MdValue)v);
		}


		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getOrdered()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getOrdered();
			return r;
		}

		public virtual void _setOrdered(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setOrdered((MdValue)v);
		}

		public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getSqlType()
		{
			OpenAccess.Sdk.IDEMetaData.IMdValue r = getSqlType();
			return r;
		}

		public virtual void _setSqlType(OpenAccess.Sdk.IDEMetaData.IMdValue v)
		{
			setSqlType((MdValue)v);
		}

		#region KODO hacks
		public virtual bool _removeLinkTable()
		{
			// Only array and collection children are searched; maps and other categories always
			// return false.
			MdElement parent = null;
			if (category == CAT_ARRAY)
			{
				parent = (MdElement)element.getChild("array");
			}
			if (category == CAT_COLLECTION)
			{
				parent = (MdElement)element.getChild("collection");
			}
			if (parent != null)
			{
				MdElement linkTable = XmlUtils.findExtension(parent, JDBC_LINK_TABLE);
				if (linkTable != null)
				{
					// Every link table extension under the child is removed, and true is returned
					// only when at least one existed.
					XmlUtils.removeExtensions(parent, JDBC_LINK_TABLE);
					return true;
				}
			}
			return false;
		}

		public virtual int _getFieldComponentTypeCode()
		{
			// 0 when no field metadata is resolved.
			int r = fmd != null ? fmd.getComponentTypeCode() : 0;
			return r;
		}

		public virtual bool _isGeneric()
		{
			// False while the declared type is unknown.
			bool r = fieldType != null ? fieldType.IsGenericType() : false;
			return r;
		}

		public virtual string getDriverName()
		{
			// "" without a data store, otherwise the data store's getDbT value.
			string r = "";
			if (mdClass.getMdDataStore() != null)
			{
				r = mdClass.getMdDataStore().getDbT();
			}
			return r;
		}
		#endregion KODO hacks

		#endregion IDEMetaData implementation

		/// <summary>
		/// static inner class defaults for refs
		/// </summary>
		public sealed class RefColDefaults : MdColumn.Defaults
		{
			/// <summary>
			/// The target class of the reference; its key column supplies every default.
			/// </summary>
			private MdClass c;

			public RefColDefaults(MdClass c)
			{
				this.c = c;
			}

			/// <summary>
			/// Each default reads the target's current key column when asked, so defaults follow
			/// later changes to it; null when the target has no key column.
			/// </summary>
			public override string getType()
			{
				MdColumn pkCol = c.getPkColumn();
				string r = pkCol != null ? pkCol.getType().ToString() : null;
				return r;
			}

			public override string getSqlType()
			{
				MdColumn pkCol = c.getPkColumn();
				string r = pkCol != null ? pkCol.getSqlType().ToString() : null;
				return r;
			}

			public override string getLength()
			{
				MdColumn pkCol = c.getPkColumn();
				string r = pkCol != null ? pkCol.getLength().ToString() : null;
				return r;
			}

			public override string getScale()
			{
				MdColumn pkCol = c.getPkColumn();
				string r = pkCol != null ? pkCol.getScale().ToString() : null;
				return r;
			}

			public override string getNulls()
			{
				MdColumn pkCol = c.getPkColumn();
				string r = pkCol != null ? pkCol.getNulls().ToString() : null;
				return r;
			}

			public override string getShared()
			{
				// Reference columns are never shared by default.
				string r = "false";
				return r;
			}

			public override string getConverter()
			{
				MdColumn pkCol = c.getPkColumn();
				string r = pkCol != null ? pkCol.getJdbcConverter().ToString() : null;
				return r;
			}
		}
	}
}
