/*
 * Holds the mapping metadata for one field of a persistent class and, at run time, builds the SCO
 * wrappers for that field's collection, map or simple values. Setters such as setType keep each
 * Class and its numeric type code in step. The category value drives most decisions: which getter
 * name setStateMethodName picks, which factory createSCO and checkCustomFactory use, whether lazy
 * data fetch applies, and whether a null indicator may be set. writeExternal and readExternal
 * stream the fields in one fixed order that the two methods must share. The primary-key default
 * value and the reflected id-class field are computed on first request and cached on the instance.
 */
namespace com.valvirel.core.metadata
{
	using METACOPY = com.valvirel.core.common.ValvirelFieldMetaData;
	using ExternalCopy = com.valvirel.spi.FieldMetaData;
	using System;
	using METADATA = OpenAccess.Reflect.Class;
	using FIELDMETADATA = OpenAccess.Reflect.Field;
	
	/// <summary> Meta data for a field of a persistent class.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterfaces("5;java/io/Externalizable;java/lang/Comparable;com/valvirel/core/metadata/MDStatics;com/valvirel/core/common/ValvirelFieldMetaData;com/valvirel/spi/FieldMetaData;")]
	public partial class FieldMetaData : java.io.Externalizable, java.lang.Comparable, MDStatics, METACOPY, ExternalCopy
	{
		/// <summary>
		/// Sentinel that getPKDefaultValue compares by reference (not by string content) to tell
		/// whether pkDefaultValue still has to be computed.
		/// </summary>
		public static System.String NOT_INITIALISED;
		
		// JDO
		public ClassMetaData classMetaData;
		/// <summary>
		/// Parsed field declaration; may be null, in which case isDefaultFetchGroupTrue returns
		/// false.
		/// </summary>
		public com.valvirel.core.metadata.parser.JdoField jdoField;
		/// <summary>
		/// compareTo and findEmbeddedFmd order fields by this name; entries of embeddedFmds carry
		/// names of the form "owner/child".
		/// </summary>
		public System.String name;
		public System.String origName;
		// extra
		public int fieldNo;
		public int stateFieldNo;
		/// <summary>
		/// Starts at -1 until assigned; getManagedFieldNo returns it unchanged and it is streamed
		/// as a plain int.
		/// </summary>
		public int managedFieldNo = - 1;
		public bool fake;
		public bool embeddedInternally;
		/// <summary>
		/// dump prints the names of these linked fields; a null array prints as "null".
		/// </summary>
		public FieldMetaData[] fakeLinks;
		public int persistenceModifier;
		/// <summary>
		/// Numeric category: createSCO sends 4, 7 and 9 to the simple, collection and map builders,
		/// 5 makes isDirectRef true, 8 disables lazy data fetch and 12 makes
		/// getRefOrValueClassMetaData return null.
		/// </summary>
		public int category;
		public com.valvirel.core.jdo.externalizer.Externalizer externalizer;
		public bool collectionDiffType;
		/// <summary>
		/// dump prints primaryField under the label isPass1Field and secondaryField under
		/// isPass2Field.
		/// </summary>
		public bool primaryField;
		public bool secondaryField;
		/// <summary>
		/// Assign through setType so that typeCode stays consistent; writeExternal relies on
		/// typeCode to decide whether type itself must be written.
		/// </summary>
		public METADATA type;
		public int typeCode;
		/// <summary>
		/// Filled by setStateMethodName; may be null, so it is streamed behind a presence flag.
		/// </summary>
		public System.String stateGetMethodName;
		public METADATA componentType;
		public int componentTypeCode;
		public ClassMetaData typeMetaData;
		public int modifiers;
		public bool primaryKey;
		/// <summary>
		/// Holds the sentinel until getPKDefaultValue computes a value or setPkDefaultValue
		/// replaces it.
		/// </summary>
		private System.Object pkDefaultValue = NOT_INITIALISED;
		
		/// <summary> The cached field that will be used to access objectid field for for the primary key class</summary>
		[NonSerialized]
		[com.ms.vjsharp.cor.JavaFlags(130)]
		private FIELDMETADATA objectidClassField;
		
		public int nullValue;
		public bool defaultFetchGroup;
		public bool defaultFetchGroupDefault;
		public bool embedded;
		public com.valvirel.core.metadata.parser.JdoCollection jdoCollection;
		public com.valvirel.core.metadata.parser.JdoArray jdoArray;
		public com.valvirel.core.metadata.parser.JdoMap jdoMap;
		public METADATA elementType;
		public int elementTypeCode;
		public ClassMetaData elementTypeMetaData;
		public bool embeddedElement;
		public METADATA keyType;
		public int keyTypeCode;
		public ClassMetaData keyTypeMetaData;
		public bool embeddedKey;
		public bool ordered;
		public FetchGroup fetchGroup;
		public FetchGroup fieldOnlyFg;
		public bool dependentValues;
		public bool dependentKeys;
		public int autoSet;
		[NonSerialized]
		[com.ms.vjsharp.cor.JavaFlags(129)]
		public System.Object storeField;
		public bool includeAllDataInDiff;
		/// <summary>
		/// Returned by isMaster and printed by dump under the label isMaster.
		/// </summary>
		public bool dg;
		public bool isDetail;
		/// <summary>
		/// Returned by isManyToMany and printed by dump under the label isManyToMany.
		/// </summary>
		public bool dh;
		public bool isReadOnly;
		/// <summary>
		/// Starts at -1 until assigned; returned as is by getInverseFieldNo.
		/// </summary>
		public int inverseFieldNo = - 1;
		public bool managed;
		public FieldMetaData inverseFieldMetaData;
		public bool scoField;
		public bool nullIfNotFound;
		[NonSerialized]
		[com.ms.vjsharp.cor.JavaFlags(129)]
		public com.valvirel.core.jdo.query.OrderNode[] ordering;
		public int cascadeType = 0;
		
		[NonSerialized]
		[com.ms.vjsharp.cor.JavaFlags(130)]
		private java.util.Comparator comparator;
		[NonSerialized]
		[com.ms.vjsharp.cor.JavaFlags(130)]
		private bool comparatorInitDone;
		
		// Start of error information
		private java.lang.RuntimeException error;
		/// <summary>
		/// Starts at long.MaxValue, so getFirstErrorTime returns that value for as long as no error
		/// has been recorded.
		/// </summary>
		private long errorTime = long.MaxValue;
		
		/// <summary>
		/// Custom factory held as a plain object; checkCustomFactory casts it to the factory type
		/// that matches the category.
		/// </summary>
		private System.Object scoFactory;
		// end of error information
		
		public com.valvirel.core.jdo.sco.ValvirelSCOFactory simpleSCOFactory;
		/// <summary>
		/// These three factories are what createSimpleSCO, createCollectionSCO and createMapSCO
		/// delegate to; checkCustomFactory may overwrite exactly one of them.
		/// </summary>
		public com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory collectionFactory;
		public com.valvirel.core.jdo.sco.ValvirelSCOMapFactory mapFactory;
		
		public const System.String NO_FIELD_TEXT = "{auto}";
		
		// Embedded info
		public FieldMetaData origFmd;
		/// <summary>
		/// Must be sorted by name in StringImpl.compareTo order, because findEmbeddedFmd
		/// binary-searches it.
		/// </summary>
		public FieldMetaData[] embeddedFmds;
		/// <summary>
		/// Set at most once, and only on an embedded reference field, through setNullIndicatorFmd.
		/// </summary>
		public FieldMetaData nullIndicatorFmd;
		public FieldMetaData[] managedEmbeddedFields;
		public bool embeddedFakeField;
		public bool horizontalFakeField;
		
		public bool fetchOIDInDfg;

        /// <summary>
        /// Neither lazy flag is streamed by writeExternal, so after readExternal both stay at false
        /// until the setters run again.
        /// </summary>
        private bool lazyScoElements = false;
        private bool lazyScoDataFetch = false;
		
		/// <summary>JDO </summary>
		public FieldMetaData()
		{
            // Besides these two flags, instances built here keep the field initialisers:
            // managedFieldNo and inverseFieldNo at -1, pkDefaultValue at the sentinel, errorTime
            // at long.MaxValue.
            lazyScoElements = false;
            lazyScoDataFetch = false;
		}
		
		public override System.String ToString()
		{
			// Produces "Field " followed by the name, e.g. "Field total"; dump uses this as its
			// header line.
			System.String str = new System.Text.StringBuilder().Append("Field ").Append(name).ToString();
			return str;
		}
		
		public virtual System.String getQName()
		{
			// Joins the owning class's qname and the field name with a dot, e.g. "a.Order" and
			// "total" give "a.Order.total"; classMetaData must be set or this throws.
			System.String qname = new System.Text.StringBuilder().Append(classMetaData.qname).Append(".").Append(name).ToString();
			return qname;
		}
		
		public virtual System.String getTypeQName()
		{
			// Replaces each ';' in the type name with a space and prepends it to the qualified
			// name, e.g. type "System.Int32" on field a.Order.total gives "System.Int32
			// a.Order.total".
			System.String typeQName = new System.Text.StringBuilder().Append(com.ms.vjsharp.lang.StringImpl.replace(type.getName(), ';', ' ')).Append(" ").Append(getQName()).ToString();
			return typeQName;
		}
		
		public virtual ClassMetaData getRefOrValueClassMetaData()
		{
			// Category 12 short-circuits to null; otherwise the field's own type metadata wins,
			// and elementTypeMetaData is the fallback, which may itself be null.
			if (category == 12)
				return null;
			else if (typeMetaData != null)
				return typeMetaData;
			else
				return elementTypeMetaData;
		}
		
		public virtual void  dump()
		{
			// Writes to Debug.OUT with an empty indent.
			dump(com.valvirel.core.common.Debug.OUT, "");
		}
		
		public virtual void  dump(java.io.PrintStream out_Renamed, System.String indent)
		{
			System.String subindent;
			
			// The header line uses the caller's indent; every property line below is indented two
			// further spaces.
			out_Renamed.println(new System.Text.StringBuilder().Append(indent).Append(this).ToString());
			subindent = new System.Text.StringBuilder().Append(indent).Append("  ").ToString();
			
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("persistenceModifier = ").Append(MDStaticUtils.toPersistenceModifierString(persistenceModifier)).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("category = ").Append(MDStaticUtils.toCategoryString(category)).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("isPass1Field = ").Append(primaryField).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("isPass2Field = ").Append(secondaryField).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("fieldNo = ").Append(fieldNo).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("stateFieldNo = ").Append(stateFieldNo).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("fake = ").Append(fake).ToString());
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(subindent).Append("fakeLinks = ");
			
			// Linked field names are joined with ", "; each entry must be non-null or reading its
			// name throws.
			if (fakeLinks == null)
				sb.Append("null");
			else
			{
				for (int i = 0; i < fakeLinks.Length; ++i)
				{
					if (i > 0)
						sb.Append(", ");
					sb.Append(fakeLinks[i].name);
				}
				sb.Append(']');
			}
			
			out_Renamed.println(sb.ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("type = ").Append((System.Object) type).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("typeCode = ").Append(typeCode).ToString());
			
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("componentType = ").Append(componentType).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("componentTypeCode = ").Append(componentTypeCode).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("typeMetaData = ").Append(typeMetaData).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("modifiers = ").Append(modifiers).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("primaryKey = ").Append(primaryKey).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("nullValue = ").Append(MDStaticUtils.toNullValueString(nullValue)).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("defaultFetchGroup = ").Append(defaultFetchGroup).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("defaultFetchGroupDefault = ").Append(defaultFetchGroupDefault).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("embedded = ").Append(embedded).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("jdoCollection = ").Append(jdoCollection).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("jdoArray = ").Append(jdoArray).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("jdoMap = ").Append(jdoMap).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("elementType = ").Append(elementType).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("elementTypeCode = ").Append(elementTypeCode).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("elementTypeMetaData = ").Append(elementTypeMetaData).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("embeddedElement = ").Append(embeddedElement).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("keyType = ").Append(keyType).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("keyTypeCode = ").Append(keyTypeCode).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("keyTypeMetaData = ").Append(keyTypeMetaData).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("embeddedKey = ").Append(embeddedKey).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("ordered = ").Append(ordered).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("fetchGroup = ").Append(fetchGroup).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("dependentValues = ").Append(dependentValues).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("dependentKeys = ").Append(dependentKeys).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("autoSet = ").Append(MDStaticUtils.toAutoSetString(autoSet)).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("isMaster = ").Append(dg).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("isDetail = ").Append(isDetail).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("isManyToMany = ").Append(dh).ToString());
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("isReadOnly = ").Append(isReadOnly).ToString());
			
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("inverseFieldNo = ").Append(inverseFieldNo).ToString());
			
			out_Renamed.println(new System.Text.StringBuilder().Append(subindent).Append("storeField = ").Append(storeField).ToString());
		}
		
		// JDO
		public virtual int compareTo(System.Object o)
		{
			int i;
			
			// Orders fields by name using StringImpl.compareTo; o must be a FieldMetaData or the
			// cast throws.
			i = com.ms.vjsharp.lang.StringImpl.compareTo(name, ((FieldMetaData) o).name);
			return i;
		}
		
		public virtual void  setType(METADATA type)
		{
			this.type = type;
			// A null type resets typeCode to 0; otherwise MDStaticUtils.toTypeCode derives the
			// code from the Class.
			if (type == null)
				typeCode = 0;
			else
				typeCode = MDStaticUtils.toTypeCode(type);
		}
		
		public static void  setStateMethodName(FieldMetaData fmd)
		{
			// Any category other than 4 always uses the generic object getter; only category 4 is
			// mapped by type code.
			if (fmd.category != 4)
			{
				fmd.stateGetMethodName = "getInternalObjectField";
				return ;
			}
			switch (fmd.typeCode)
			{
				
				// Several codes share one getter name: 4 and 44 both map to getIntField, just as 5
				// and 45 share getLongField below; any code not listed falls to the default.
				case 4: 
				case 44: 
					fmd.stateGetMethodName = "getIntField";
					break;
				
				case 5: 
				case 45: 
					fmd.stateGetMethodName = "getLongField";
					break;
				
				case 3: 
				case 46: 
					fmd.stateGetMethodName = "getShortField";
					break;
				
				case 17: 
					fmd.stateGetMethodName = "getStringField";
					break;
				
				case 1: 
					fmd.stateGetMethodName = "getBooleanField";
					break;
				
				case 2: 
				case 47: 
					fmd.stateGetMethodName = "getByteField";
					break;
				
				case 8: 
					fmd.stateGetMethodName = "getCharField";
					break;
				
				case 7: 
					fmd.stateGetMethodName = "getDoubleField";
					break;
				
				case 6: 
					fmd.stateGetMethodName = "getFloatField";
					break;
				
				// Unlisted type codes, including 0 for an unset type, use the generic object
				// getter.
				default: 
					fmd.stateGetMethodName = "getInternalObjectField";
					break;
				
			}
		}
		
		public virtual void  setComponentType(METADATA componentType)
		{
			// Same pattern as setType: a null Class gives code 0, otherwise the code is derived
			// with toTypeCode.
			this.componentType = componentType;
			if (componentType == null)
				componentTypeCode = 0;
			else
				componentTypeCode = MDStaticUtils.toTypeCode(componentType);
		}
		
		public virtual void  setElementType(METADATA elementType)
		{
			this.elementType = elementType;
			if (elementType == null)
				elementTypeCode = 0;
			else
				elementTypeCode = MDStaticUtils.toTypeCode(elementType);
		}
		
		public virtual void  setKeyType(METADATA keyType)
		{
			this.keyType = keyType;
			if (keyType == null)
				keyTypeCode = 0;
			else
				keyTypeCode = MDStaticUtils.toTypeCode(keyType);
		}
		
		public virtual void  setScoField(bool scoField)
		{
			this.scoField = scoField;
		}
		
		public virtual bool isDirectRef()
		{
			// True only for category 5; embedded references also satisfy this, see isEmbeddedRef.
			return category == 5;
		}
		
		public virtual void  setAutoSet(int autoSet)
		{
			this.autoSet = autoSet;
		}

		public virtual bool isElementTypePC()
		{
			// True when the element has persistent class metadata, when elementType is the same
			// Class object the class helper returns for System.Object, or when elementType is an
			// interface; && binds tighter, so the interface test only runs for a non-null
			// elementType.
			return elementTypeMetaData != null || (System.Object) elementType == (System.Object) com.valvirel.core.util.classhelper.ClassHelper.@get().FromClass(java.lang.Class.FromType(typeof(System.Object))) || elementType != null && elementType.isInterface();
		}
		
		public virtual bool isMapKeyRef()
		{
			// Map fields are category 9; the key side is checked with isKeyTypePC, which applies
			// the same three tests as isElementTypePC.
			return category == 9 && isKeyTypePC();
		}
		
		public virtual bool isMapValueRef()
		{
			// For a category 9 map the value type is held in the element fields, so
			// isElementTypePC decides.
			return category == 9 && isElementTypePC();
		}
		
		public virtual bool isClearOnRetainValues()
		{
			// This and includeInAllFGs are exact opposites: autoSet 0 gives true here and false
			// there.
			return autoSet == 0;
		}
		
		public virtual bool includeInAllFGs()
		{
			return autoSet != 0;
		}
		
		public virtual bool isDefaultFetchGroupTrue()
		{
			// The value 2 is compared against jdoField.defaultFetchGroup; a null jdoField gives
			// false.
			return jdoField != null && jdoField.defaultFetchGroup == 2;
		}
		
		public virtual bool isJDODefaultFetchGroup()
		{
			// Embedded references never count. Otherwise defaultFetchGroup is reported only when
			// it is the default or was explicitly set to 2; in every other case the result is
			// false, whatever defaultFetchGroup holds.
			if (isEmbeddedRef())
				return false;
			else if (defaultFetchGroupDefault || isDefaultFetchGroupTrue())
				return defaultFetchGroup;
			else
				return false;
		}
		
		/// <summary> Get the default value to use for a pk field if it is null when loading a
		/// cache object.
		/// </summary>
		public virtual System.Object getPKDefaultValue()
		{
			FieldMetaData fmd = this;
			
			// Callers must ask only for primary-key fields; any other field raises an internal
			// error naming the field.
			if (!primaryKey)
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("Not a primary-key field: " + getQName());
			// Computes the value lazily on the first call; after setPkDefaultValue or a first
			// computation, the stored value is returned directly.
			if (pkDefaultValue == (System.Object) NOT_INITIALISED)
				fmd.initPkFieldDefaultValue();
			return pkDefaultValue;
		}
		
		public virtual void  setPkDefaultValue(System.Object pkDefaultValue)
		{
			this.pkDefaultValue = pkDefaultValue;
		}
		
		/// <summary>
		/// The default of a primitive or struct pk field is the default value of its type (0 for
		/// an int); a field of a reference type defaults to null.
		/// </summary>
		private void  initPkFieldDefaultValue()
		{
			// type must be set. A value type gets a boxed default from Activator.CreateInstance,
			// e.g. 0 for an Int32 field or false for a Boolean one; reference types get null.
			System.Type t = type.ToType();
			pkDefaultValue = t.IsValueType ? System.Activator.CreateInstance(t) : null;
		}
		
		/// <summary>
		/// The comparator of a sorted collection or map field; null (the natural ordering of the
		/// elements) unless one was set for the field.
		/// </summary>
		public virtual java.util.Comparator getComparator()
		{
			return comparator;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  writeExternal(java.io.ObjectOutput out_Renamed)
		{
			// The write order here must match readExternal exactly, value by value; inserting or
			// moving one write shifts every later read onto the wrong value.
			out_Renamed.writeObject(classMetaData);
			out_Renamed.writeObject(jdoField);
			out_Renamed.writeObject(name);
			out_Renamed.writeObject(origName);
			out_Renamed.writeInt(fieldNo);
			out_Renamed.writeInt(stateFieldNo);
			out_Renamed.writeInt(managedFieldNo);
			out_Renamed.writeBoolean(fake);
			out_Renamed.writeObject(fakeLinks);
			out_Renamed.writeInt(persistenceModifier);
			out_Renamed.writeInt(category);
			out_Renamed.writeBoolean(primaryField);
			out_Renamed.writeBoolean(secondaryField);
			out_Renamed.writeInt(typeCode);
			// type is written only when typeCode does not map back to a simple class; readExternal
			// rebuilds simple types from the code, so both sides must run the same lookup.
			if (MDStaticUtils.toSimpleClass(MDStaticUtils.toSimpleName(typeCode)) == null)
				out_Renamed.writeObject(type);
			out_Renamed.writeObject(componentType);
			out_Renamed.writeInt(componentTypeCode);
			out_Renamed.writeObject(typeMetaData);
			out_Renamed.writeInt(modifiers);
			out_Renamed.writeInt(nullValue);
			out_Renamed.writeBoolean(defaultFetchGroup);
			out_Renamed.writeBoolean(defaultFetchGroupDefault);
			out_Renamed.writeBoolean(embedded);
			out_Renamed.writeObject(jdoCollection);
			out_Renamed.writeObject(jdoArray);
			out_Renamed.writeObject(elementType);
			out_Renamed.writeInt(elementTypeCode);
			out_Renamed.writeObject(elementTypeMetaData);
			out_Renamed.writeBoolean(embeddedElement);
			out_Renamed.writeObject(keyType);
			out_Renamed.writeInt(keyTypeCode);
			out_Renamed.writeObject(keyTypeMetaData);
			out_Renamed.writeBoolean(embeddedKey);
			out_Renamed.writeBoolean(ordered);
			out_Renamed.writeObject(fetchGroup);
			out_Renamed.writeBoolean(dependentValues);
			out_Renamed.writeBoolean(dependentKeys);
			out_Renamed.writeInt(autoSet);
			out_Renamed.writeBoolean(scoField);
			out_Renamed.writeBoolean(primaryKey);
			out_Renamed.writeBoolean(collectionDiffType);
			// The boolean flag records whether a name follows, because writeUTF cannot carry null.
			if (stateGetMethodName == null)
			{
				out_Renamed.writeBoolean(false);
			}
			else
			{
				out_Renamed.writeBoolean(true);
				out_Renamed.writeUTF(stateGetMethodName);
			}
			out_Renamed.writeBoolean(dg);
			out_Renamed.writeBoolean(isDetail);
			out_Renamed.writeBoolean(dh);
			out_Renamed.writeBoolean(managed);
			out_Renamed.writeBoolean(isReadOnly);
			out_Renamed.writeInt(inverseFieldNo);
			out_Renamed.writeObject(simpleSCOFactory);
			out_Renamed.writeObject(collectionFactory);
			out_Renamed.writeObject(mapFactory);
			out_Renamed.writeBoolean(includeAllDataInDiff);
			out_Renamed.writeObject(inverseFieldMetaData);
			out_Renamed.writeObject(externalizer);
			out_Renamed.writeObject(managedEmbeddedFields);
			out_Renamed.writeObject(nullIndicatorFmd);
			out_Renamed.writeBoolean(embeddedFakeField);
			out_Renamed.writeObject(origFmd);
			out_Renamed.writeObject(embeddedFmds);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("2;java/io/IOException;java/lang/ClassNotFoundException;")]
		public virtual void  readExternal(java.io.ObjectInput in_Renamed)
		{
			// Reads in the same order writeExternal writes; casts throw if the stream holds other
			// types at any position.
			classMetaData = (ClassMetaData) in_Renamed.readObject();
			jdoField = (com.valvirel.core.metadata.parser.JdoField) in_Renamed.readObject();
			name = (System.String) in_Renamed.readObject();
			origName = (System.String) in_Renamed.readObject();
			fieldNo = in_Renamed.readInt();
			stateFieldNo = in_Renamed.readInt();
			managedFieldNo = in_Renamed.readInt();
			fake = in_Renamed.readBoolean();
			fakeLinks = (FieldMetaData[]) in_Renamed.readObject();
			persistenceModifier = in_Renamed.readInt();
			category = in_Renamed.readInt();
			primaryField = in_Renamed.readBoolean();
			secondaryField = in_Renamed.readBoolean();
			typeCode = in_Renamed.readInt();
			// Rebuilds type from typeCode; only when that lookup yields null does the next stream
			// object hold the type.
			type = MDStaticUtils.toSimpleClass(MDStaticUtils.toSimpleName(typeCode));
			if (type == null)
				type = (METADATA) in_Renamed.readObject();
			componentType = (METADATA) in_Renamed.readObject();
			componentTypeCode = in_Renamed.readInt();
			typeMetaData = (ClassMetaData) in_Renamed.readObject();
			modifiers = in_Renamed.readInt();
			nullValue = in_Renamed.readInt();
			defaultFetchGroup = in_Renamed.readBoolean();
			defaultFetchGroupDefault = in_Renamed.readBoolean();
			embedded = in_Renamed.readBoolean();
			jdoCollection = (com.valvirel.core.metadata.parser.JdoCollection) in_Renamed.readObject();
			jdoArray = (com.valvirel.core.metadata.parser.JdoArray) in_Renamed.readObject();
			elementType = (METADATA) in_Renamed.readObject();
			elementTypeCode = in_Renamed.readInt();
			elementTypeMetaData = (ClassMetaData) in_Renamed.readObject();
			embeddedElement = in_Renamed.readBoolean();
			keyType = (METADATA) in_Renamed.readObject();
			keyTypeCode = in_Renamed.readInt();
			keyTypeMetaData = (ClassMetaData) in_Renamed.readObject();
			embeddedKey = in_Renamed.readBoolean();
			ordered = in_Renamed.readBoolean();
			fetchGroup = (FetchGroup) in_Renamed.readObject();
			dependentValues = in_Renamed.readBoolean();
			dependentKeys = in_Renamed.readBoolean();
			autoSet = in_Renamed.readInt();
			scoField = in_Renamed.readBoolean();
			primaryKey = in_Renamed.readBoolean();
			collectionDiffType = in_Renamed.readBoolean();
			// The flag written by writeExternal says whether a UTF string follows.
			if (in_Renamed.readBoolean())
			{
				stateGetMethodName = in_Renamed.readUTF();
			}
			else
				stateGetMethodName = null;
			dg = in_Renamed.readBoolean();
			isDetail = in_Renamed.readBoolean();
			dh = in_Renamed.readBoolean();
			managed = in_Renamed.readBoolean();
			isReadOnly = in_Renamed.readBoolean();
			inverseFieldNo = in_Renamed.readInt();
			simpleSCOFactory = (com.valvirel.core.jdo.sco.ValvirelSCOFactory) in_Renamed.readObject();
			collectionFactory = (com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory) in_Renamed.readObject();
			mapFactory = (com.valvirel.core.jdo.sco.ValvirelSCOMapFactory) in_Renamed.readObject();
			includeAllDataInDiff = in_Renamed.readBoolean();
			inverseFieldMetaData = (FieldMetaData) in_Renamed.readObject();
			externalizer = (com.valvirel.core.jdo.externalizer.Externalizer) in_Renamed.readObject();
			managedEmbeddedFields = (FieldMetaData[]) in_Renamed.readObject();
			nullIndicatorFmd = (FieldMetaData) in_Renamed.readObject();
			embeddedFakeField = in_Renamed.readBoolean();
			origFmd = (FieldMetaData) in_Renamed.readObject();
			// Fields not read here keep their constructor values: the NonSerialized caches are
			// empty, pkDefaultValue is the sentinel and is recomputed on demand, and error
			// information starts clear.
			embeddedFmds = (FieldMetaData[]) in_Renamed.readObject();
		}
		
		public virtual System.String getCommentName()
		{
			// Root classes with no persistent superclass use the bare field name; subclass fields
			// are qualified, by the parsed class name when jdoClass is present, e.g.
			// "Order.total", otherwise by getQName.
			if (classMetaData.pcSuperMetaData == null)
				return name;
			if (classMetaData.jdoClass == null)
				return getQName();
			return new System.Text.StringBuilder().Append(classMetaData.jdoClass.name).Append(".").Append(name).ToString();
		}
		
		/// <summary> Add an exception to this field.  Only the first exception is kept.
		/// The exception is thrown again if quiet is false.
		/// </summary>
		public virtual void  addError(java.lang.RuntimeException e, bool quiet)
		{
			// Only the first exception is stored, together with its time; later exceptions are
			// never stored but may still be rethrown below.
			if (error == null)
			{
				errorTime = java.lang.System.currentTimeMillis();
				error = e;
				try
				{
					// Pauses one millisecond after storing the first error; an interrupt during
					// the pause is swallowed.
					java.lang.Thread.sleep(1L);
				}
				catch (java.lang.InterruptedException ex)
				{
				}
			}
			// Rethrows the exception passed in, even when an earlier error is already stored.
			if (!quiet)
				throw e;
		}
		
		/// <summary> Get the first error added to this field.  Returns null if it has no
		/// errors.
		/// </summary>
		/// <seealso cref="addError">
		/// </seealso>
		/// <seealso cref="hasErrors">
		/// </seealso>
		public virtual java.lang.RuntimeException getFirstError()
		{
			return error;
		}

		/// <summary> Get time of the first error as system time in milliseconds.</summary>
		public virtual long getFirstErrorTime()
		{
			// Milliseconds from currentTimeMillis, or long.MaxValue when no error has been added.
			return errorTime;
		}

		/// <summary> Does this field have errors?</summary>
		/// <seealso cref="getErrors">
		/// </seealso>
		/// <seealso cref="addError">
		/// </seealso>
		public virtual bool hasErrors()
		{
			return error != null;
		}
		
		/// <summary> Get a new list of the errors that have been added.
		/// </summary>
		/// <seealso cref="addError">
		/// </seealso>
		/// <seealso cref="hasErrors">
		/// </seealso>
		public virtual java.util.List getErrors()
		{
			// Returns a fresh list holding either nothing or the single stored error.
			java.util.List l = new java.util.ArrayList();
			if (error != null)
				l.add(error);
			return l;
		}
		
		public virtual int getComponentTypeCode()
		{
			return componentTypeCode;
		}
		
		public virtual System.String getName()
		{
			return name;
		}
		
		public virtual bool isOrdered()
		{
			return ordered;
		}
		
		public virtual int getElementTypeCode()
		{
			return elementTypeCode;
		}
		
		public virtual int getManagedFieldNo()
		{
			return managedFieldNo;
		}
		
		public virtual bool isKeyTypePC()
		{
			// Same three tests as isElementTypePC, applied to the key type.
			return keyTypeMetaData != null || (System.Object) keyType == (System.Object) com.valvirel.core.util.classhelper.ClassHelper.@get().FromClass(java.lang.Class.FromType(typeof(System.Object))) || keyType != null && keyType.isInterface();
		}
		
		public virtual int getKeyTypeCode()
		{
			return keyTypeCode;
		}
		
		public virtual METADATA getElementType()
		{
			return elementType;
		}
		
		public virtual METADATA getKeyType()
		{
			return keyType;
		}
		
		public virtual bool isManaged()
		{
			return managed;
		}
		
		public virtual bool isMaster()
		{
			return dg;
		}
		
		public virtual bool isManyToMany()
		{
			return dh;
		}
		
		public virtual int getInverseFieldNo()
		{
			return inverseFieldNo;
		}
		
		public virtual METACOPY getInverseFieldMetaData()
		{
			return inverseFieldMetaData;
		}
		
		public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCO(com.valvirel.core.common.ValvirelPMProxy pm, com.valvirel.core.jdo.ValvirelStateManager sm, FieldMetaData fmd, OpenAccess.SPI.dataobjects.PersistenceCapable owner, System.Object data, bool fetched)
		{
			// Dispatches on the category of the fmd argument, not of this instance; categories
			// other than 4, 7 and 9 get null.
			switch (fmd.category)
			{
				
				case 4: 
					return createSimpleSCO(pm, sm, fmd, owner, data, fetched);
				
				case 7: 
					return createCollectionSCO(pm, sm, fmd, owner, data, fetched);
				
				case 9: 
					return createMapSCO(pm, sm, fmd, owner, data, fetched);
				
				default: 
					return null;
				
			}
		}

		public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSimpleSCO(com.valvirel.core.common.ValvirelPMProxy pm, com.valvirel.core.jdo.ValvirelStateManager sm, FieldMetaData fmd, OpenAccess.SPI.dataobjects.PersistenceCapable owner, System.Object data, bool fetched)
		{
			// A null value for a simple field yields no wrapper.
			if (data == null)
				return null;
			
			if (data is com.valvirel.core.jdo.sco.ValvirelAdvancedSCO)
			{
				com.valvirel.core.jdo.sco.ValvirelAdvancedSCO sco = (com.valvirel.core.jdo.sco.ValvirelAdvancedSCO) data;
				// An advanced SCO already owned by this same owner (identity comparison) is reset
				// and reused instead of wrapped again.
				if (sco.getOwner() != null && sco.getOwner() == (System.Object) owner)
				{
					sco.reset();
					return sco;
				}
			}
			
			// In every other case simpleSCOFactory wraps the data; an advanced SCO with a
			// different owner also comes here.
			return simpleSCOFactory.createSCO(owner, pm, sm, fmd, data);
		}
		
		public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createCollectionSCO(com.valvirel.core.common.ValvirelPMProxy pm, com.valvirel.core.jdo.ValvirelStateManager sm, FieldMetaData fmd, OpenAccess.SPI.dataobjects.PersistenceCapable owner, System.Object data, bool fetched)
		{
			FieldMetaData fid = this;
		
    		// Must run first: it enforces that data is null whenever fetched is false, which the
    		// null branch below relies on.
    		fid.checkInvalidNonFetched(fetched, data);
			if (data == null)
			{
                // Null data that was fetched means the stored value is null; null data that was
                // not fetched gets an empty SCO collection from the factory, as
                // createLazyInitScoField uses.
                if (fetched)
                {
                    return null;
                }
                else
                {
                    return collectionFactory.createSCOCollection(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, (com.valvirel.core.common.ValvirelFieldMetaData) fmd);
                }
			}
			
			// An advanced SCO owned by a different owner skips this branch and falls through to
			// the type tests below.
			if (data is com.valvirel.core.jdo.sco.ValvirelAdvancedSCO)
			{
				com.valvirel.core.jdo.sco.ValvirelAdvancedSCO sco = (com.valvirel.core.jdo.sco.ValvirelAdvancedSCO) data;
				if (sco.getOwner() != null && sco.getOwner() == (System.Object) owner)
				{
					sco.reset();
					return sco;
				}
			}
            if (data is com.valvirel.core.jdo.sco.CollectionData)
            {
                com.valvirel.core.jdo.sco.CollectionData cd = (com.valvirel.core.jdo.sco.CollectionData)data;
                return collectionFactory.createSCOCollection(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, cd);
            }
            else if (data is System.Object[])
            {
                System.Object[] values = (System.Object[])data;
                com.valvirel.core.jdo.sco.CollectionData cd = new com.valvirel.core.jdo.sco.CollectionData();
                // An Object[] is wrapped in a CollectionData that references the same array, e.g.
                // three values give valueCount 3.
                cd.valueCount = values.Length;
                cd.values = values;
                return collectionFactory.createSCOCollection(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, cd);
            }
            else if (data is java.util.Collection)
            {
                java.util.Collection c = (java.util.Collection)data;
                return collectionFactory.createSCOCollection(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, c);
            }
            else if (data is System.Collections.ICollection)
            {
                System.Collections.ICollection dotNetCollection = (System.Collections.ICollection)data;
                return collectionFactory.createSCOCollection(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, dotNetCollection);
            }
            else
            {
                // Any other data type is an internal error; the message includes the qualified
                // field name and the data.
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("data is not CollectionData, Object[] or Collection: " + fmd.getQName() + " data " + data);
            }
		}
		
		private void  checkInvalidNonFetched(bool fetched, System.Object data)
		{
			// Non-null data with fetched false is rejected with a fatal internal exception.
			if (!fetched && data != null)
				throw new OpenAccess.RT.JDOFatalInternalException("The 'fetched' flag is false, but an non null data object was supplied.");
		}

		public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createMapSCO(com.valvirel.core.common.ValvirelPMProxy pm, com.valvirel.core.jdo.ValvirelStateManager sm, FieldMetaData fmd, OpenAccess.SPI.dataobjects.PersistenceCapable owner, System.Object data, bool fetched)
		{
			FieldMetaData fid = this;
		
    		fid.checkInvalidNonFetched(fetched, data);
			// Same null handling as for collections: fetched null stays null, and a not-fetched
			// field gets an empty SCO map from the factory.
			if (data == null)
			{
				if (fetched)
				{
					return null;
				}
				else
				{
					return mapFactory.createSCOHashMap(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd);
				}
			}
			
			if (data is com.valvirel.core.jdo.sco.ValvirelAdvancedSCO)
			{
				com.valvirel.core.jdo.sco.ValvirelAdvancedSCO sco = (com.valvirel.core.jdo.sco.ValvirelAdvancedSCO) data;
				if (sco.getOwner() != null && sco.getOwner() == (System.Object) owner)
				{
					sco.reset();
					return sco;
				}
			}
			if (data is com.valvirel.core.jdo.sco.MapData)
			{
                com.valvirel.core.jdo.sco.MapData md = (com.valvirel.core.jdo.sco.MapData)data;
				return mapFactory.createSCOHashMap(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, md);
			}
			else if (data is com.valvirel.core.common.MapEntries)
			{
                com.valvirel.core.common.MapEntries mapEntry = (com.valvirel.core.common.MapEntries)data;
				com.valvirel.core.jdo.sco.MapData md = new com.valvirel.core.jdo.sco.MapData();
				// The entry count is taken from the keys array, so keys and values must have the
				// same length; both arrays are referenced by the new MapData.
				md.entryCount = mapEntry.keys.Length;
				md.keys = mapEntry.keys;
				md.values = mapEntry.values;
				return mapFactory.createSCOHashMap(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, md);
			}
			else if (data is java.util.Map)
			{
				return mapFactory.createSCOHashMap(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, (java.util.Map) data);
			}
			else if (data is System.Collections.IDictionary)
			{
				return mapFactory.createSCOHashMap(owner, (com.valvirel.core.jdo.ValvirelPMInternal) pm, sm, fmd, (System.Collections.IDictionary) data);
			}
            else
            {
                // Any other data type is an internal error naming the field and the data.
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("data is not MapData, MapEntries or MAp: " + fmd.getQName() + " data " + data);
            }
		}
		
		public virtual bool isIncludeAllDataInDiff()
		{
			return includeAllDataInDiff;
		}
		
		public virtual bool isFake()
		{
			return fake;
		}
		
		public virtual void  setScoFactory(System.Object factory)
		{
			scoFactory = factory;
		}
		
		public virtual bool checkCustomFactory()
		{

            // Returns false and changes nothing when no custom factory was set. Otherwise the
            // custom factory replaces the factory for this category, and the C# cast throws
            // InvalidCastException if it has the wrong type.
            if (scoFactory != null)
            {
                switch(category)
                {
                    case 4:
                        simpleSCOFactory = (com.valvirel.core.jdo.sco.ValvirelSCOFactory) scoFactory; // runtime type check
                        break;
                    case 7:
                        collectionFactory = (com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory)scoFactory; // runtime type check
                        break;
                    case 9:
                        mapFactory = (com.valvirel.core.jdo.sco.ValvirelSCOMapFactory)scoFactory; // runtime type check
                        break;
                    default: 
                        // Categories other than 4, 7 and 9 may not carry a custom factory; the
                        // error names the factory class, the owning class and the field.
                        throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("SCO factory '" + com.ms.vjsharp.lang.ObjectImpl.getClass(scoFactory).getName() + "' set on non SCO field. " + "class: " + classMetaData.cls.getName() + " field: " + name);
                }
				// true reports that the custom factory was installed.
				return true;
            }
            else
            {
				return false;
            }
		}

		public virtual com.valvirel.core.jdo.externalizer.Externalizer getSerializer(com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm)
		{
			// The pm argument does not affect the result; the field's externalizer is returned.
			return externalizer;
		}
		
		public virtual bool _getItemsEmbedded()
		{
			// true if either the keys or the values/elements are embedded.
			return embeddedKey || embeddedElement;
		}
		
		public virtual bool _getKeysEmbedded()
		{
			return embeddedKey;
		}
		
		public virtual bool _getValuesEmbedded()
		{
			return embeddedElement;
		}
		
		public virtual bool _getEmbedded()
		{
			return embedded;
		}
		
		public virtual com.valvirel.spi.TypeMetaData _getItemType()
		{
			return elementTypeMetaData;
		}
		
		public virtual bool isEmbeddedRef()
		{
			// Requires both the embedded flag and category 5; setNullIndicatorFmd and
			// isJDODefaultFetchGroup depend on this test.
			return embedded && category == 5;
		}
		
		public virtual FIELDMETADATA getObjectidClassField()
		{
			FieldMetaData fmd = this;
			
			// cache field where possible since Reflect API searches over and over again
			if (objectidClassField == null)
			{
				// The id class comes from the owning class metadata; the result is cached, so each
				// check below runs only until a valid field has been found once.
				METADATA idClass = classMetaData.objectIdClass;
				// The lookup walks the id class and its superclasses by getPkFieldName, so fake
				// fields are matched by their original field's name.
				FIELDMETADATA field = fmd.getRField(idClass);
				if (field == null)
					throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Application id class '" + idClass.getName() + "' must have field: '" + "public " + type.getName() + " " + name + "'");
				
				// getRField can return a non-public match, so visibility is checked here and a
				// non-public field is rejected with its own message.
				if (!java.lang.reflect.Modifier.isPublic(field.getModifiers()))
					throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Application id class '" + idClass.getName() + "' field '" + name + "' is not public");
				
				// Types are compared by object identity, so the id-class field must use exactly
				// the same Class as this field.
				if ((System.Object) type != (System.Object) field.getType())
					throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Application id class '" + idClass.getName() + "' field '" + name + "' has wrong type '" + field.getType() + "' (should be " + type + ")");
				// Only a field that passed every check is cached; a failure leaves the cache empty
				// and the checks run again on the next call.
				objectidClassField = field;
			}
			return objectidClassField;
		}
		
		private FIELDMETADATA getRField(METADATA idClass)
		{
			// Searches from the id class up through its superclasses and stops at the first class
			// with a matching name.
			for (; idClass != null; idClass = idClass.getSuperclass())
			{
				FIELDMETADATA[] fields = idClass.getFields();
				FIELDMETADATA weakField = null;
				for (int i = 0; i < fields.Length; i++)
				{
					FIELDMETADATA f = fields[i];
					if (com.ms.vjsharp.lang.StringImpl.equals(f.getName(), getPkFieldName()))
					{
						// Within one class a public match returns at once; a non-public match is
						// kept, and the last one seen is returned if no public match exists.
						if (java.lang.reflect.Modifier.isPublic(f.getModifiers()))
							return f;
						else
							weakField = f;
					}
				}
				if (weakField != null)
					return weakField;
			}
			return null;
		}
		
		public virtual FieldMetaData findEmbeddedFmd(System.String name)
		{
			// Returns null when there are no embedded fields or no name matches.
			if (embeddedFmds == null)
				return null;
			int l = 0;
			int r = embeddedFmds.Length - 1;
			// The key is prefixed with this field's name, e.g. field "addr" searching "city" looks
			// for "addr/city".
			name = new System.Text.StringBuilder().Append(this.name).Append("/").Append(name).ToString();
			while (l <= r)
			{
				// Standard binary search; with three entries l=0 and r=2 probe index 1 first, then
				// move l or r past the midpoint.
				int m = (l + r) / 2;
				FieldMetaData fmd = embeddedFmds[m];
				System.String n = fmd.name;
				int ret = com.ms.vjsharp.lang.StringImpl.compareTo(n, name);
				if (ret < 0)
					l = m + 1;
				else if (ret > 0)
					r = m - 1;
				else
				{
					return fmd;
				}
			}
			return null;
		}
		
		/// <summary>Here we get the name of the field in the PC to use to find the
		/// PK field. That is all fields except for those that are fake
		/// </summary>
		public virtual System.String getPkFieldName()
		{
			// A fake field must have origFmd set or this throws; its original field's name is used
			// instead of its own.
			if (fake)
				return origFmd.name; // Could be fake field
			else
				return name;
		}
		
		public virtual void  setNullIndicatorFmd(FieldMetaData fmd)
		{
			// Allowed only on an embedded reference and only once; a second call is an invalid
			// operation, and a call on any other field is an internal error.
			if (isEmbeddedRef())
			{
				if (nullIndicatorFmd == null)
					nullIndicatorFmd = fmd;
				else
				{
					throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation("Attempting to set more that one " + "'Null-Indicator' field for Embedded field '" + classMetaData.qname + "." + name + "'. " + "Please correct the metadata.");
				}
			}
			else
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("Not allowed to set NullIndicator '" + fmd.classMetaData.qname + "." + fmd.name + "' on a non-embedded ref: " + "'" + classMetaData.qname + "." + name + "'");
		}
		
		public virtual bool isManagedField()
		{
			// True for every non-fake field, and also for a fake field that is embeddedInternally.
			return embeddedInternally || !fake;
		}
		
		public virtual bool isLazyScoDataFetch()
		{
			// Lazy data fetch never applies to non-SCO fields or to category 8; otherwise the
			// stored flag decides.
			if (!scoField)
			{
				return false;
			}
            if (category == 8)
            {
                return false;
            }
			return lazyScoDataFetch;
		}

        public virtual void setLazyScoDataFetch(bool value)
        {
            lazyScoDataFetch = value;
        }

        /// <summary> Whether collection or map elements are lazily loaded.</summary>
        public virtual bool isLazyScoElements()
        {
            return lazyScoElements;
        }

        public virtual void setLazyScoElements(bool value)
        {
            this.lazyScoElements = value;
        }

        /// <summary>  
		/// Lazily create and initialize SCO instance for the supplied owner field.
		/// </summary>
		/// <param name="pm">      the pm
		/// </param>
		/// <param name="sm">      the statemanager
		/// </param>
		/// <param name="owningPC">the PC wich owns the field
		/// </param>
		/// <returns> an initialized and attached SCO instance.
		/// </returns>
		public virtual System.Object createLazyInitScoField(com.valvirel.core.jdo.PMProxy pm, com.valvirel.core.jdo.ValvirelStateManager sm, OpenAccess.SPI.dataobjects.PersistenceCapable owningPC)
		{
            // Uses the state manager that pm reports for owningPC and passes no data with fetched
            // false, so collection and map fields get an empty SCO, simple fields get null, and
            // other categories get null.
            System.Object sco = createSCO(pm, pm.getValvirelStateManager(owningPC), this, owningPC, null, false);
			return sco;
		}
		
		public virtual bool isRefType()
		{
			// Category 5 or 6, or a field whose element or key type counts as persistent, is
			// treated as a reference.
			return category == 5 || category == 6 || isElementTypePC() || isKeyTypePC();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(17)]
		public bool isPersistent()
		{
			// Only persistenceModifier 1 counts as persistent.
			return persistenceModifier == 1;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			// base.MemberwiseClone makes a shallow copy, so arrays, factories and linked metadata
			// are shared between the original and the copy.
			return base.MemberwiseClone();
		}
	}
}
