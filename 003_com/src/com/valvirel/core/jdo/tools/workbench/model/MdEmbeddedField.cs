/*
 * Models a field nested inside another field and stores each of its settings as extension children
 * of its own element, which is created under the parent field's element. Most string getters read
 * the local extension and fall back to defaultField when it is absent. The matching setters store
 * a value only when it differs from defaultField's, so clearing a local override restores
 * inheritance. Qualified names are built by prefixing the parent's names, recursively through
 * nested embedded parents. Persistence modifier and primary key are fixed values whose setters
 * ignore input, and the container, ordering and managed settings are chosen by category.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using System.Collections;
	using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;
	using FieldMetaData = com.valvirel.core.metadata.FieldMetaData;
	
	/// <summary> Embedded field found in an MdClass</summary>
	public class MdEmbeddedField : MdField
	{
		/// <summary>
		/// The enclosing field. It supplies the element that new extensions are created under, the
		/// name prefixes, and the field metadata searched by findFieldMetaDataImpl. It must be set
		/// before init or createElement runs.
		/// </summary>
		public MdField parent;
		/// <summary>
		/// Optional source of inherited values, used when this field has no local extension. When
		/// it is null, the hard-coded fallbacks passed to fixDefaultString apply instead.
		/// </summary>
		public MdField defaultField;
		
		public MdEmbeddedField(MdField parent)
		{
			this.parent = parent;
		}
		
		public virtual MdField getDefaultField()
		{
			MdField tmp_Renamed = defaultField;
			return tmp_Renamed;
		}
		
		public virtual void setDefaultField(MdField defaultField)
		{
			this.defaultField = defaultField;
		}
		
		override public void init(MdClass mdClass, MdElement element)
		{
			base.init(mdClass, element);
			// Runs after base.init has attached the element, and ties it to the parent field's
			// element as its virtual parent.
			element.setVirtualParent(parent.getElement());
			element.setEmptyExtValueCount(3);
		}
		
		/// <summary> Create a new field element.</summary>
		public override MdElement createElement()
		{
			// Creates the key-37 extension beneath the parent field's element, so this field's XML
			// sits inside its parent's XML.
			MdElement tmp_Renamed = XmlUtils.createExtension(37, parent.getElement());
			return tmp_Renamed;
		}
		
		override public System.String getName()
		{
			// The name is kept in the element's "value" attribute, and setName writes the same
			// attribute.
			System.String tmp_Renamed = element.getAttributeValue("value");
			return tmp_Renamed;
		}
		
		override public void setName(System.String name)
		{
			element.setAttribute("value", name);
		}
		
		override public System.String getQName()
		{
			// Recursive through embedded parents: a parent QName of "Order.address" and a name of
			// "city" give "Order.address.city". The mini and short forms follow the same pattern.
			System.String tmp_Renamed = parent.getQName() + "." + getName();
			return tmp_Renamed;
		}
		
		override public System.String getMiniQName()
		{
			System.String tmp_Renamed = parent.getMiniQName() + "." + getName();
			return tmp_Renamed;
		}
		
		override public System.String getShortQName()
		{
			System.String tmp_Renamed = parent.getShortQName() + "." + getName();
			return tmp_Renamed;
		}
		
		override public System.String getMiniClassDef()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<html><b><code>&nbsp;&nbsp;");
			// Calls the MdField implementation directly rather than the parent-prefixed override
			// above.
			sb.Append(cleanupHTML(base.getMiniQName()));
			sb.Append("&nbsp;&nbsp;");
			sb.Append(cleanupHTML(base.getGenericTypeStr()));
			sb.Append("</code></b>");
			sb.Append("</body></html>");
			System.String tmp_Renamed = sb.ToString();
			return tmp_Renamed;
		}
		
		#region Persistent Modifier

		override public int getPersistenceModifierInt()
		{
			// Persistence modifier is fixed at 1 here. setPersistenceModifierInt and
			// setPersistenceModifier discard whatever they are given.
			int tmp_Renamed = 1;
			return tmp_Renamed;
		}
		
		override public void setPersistenceModifierInt(int pm)
		{
		}
		
		override public System.String getPersistenceModifierStr()
		{
			System.String tmp_Renamed = MDStaticUtils.toPersistenceModifierString(1);
			return tmp_Renamed;
		}
		
		override public MdValue getPersistenceModifier()
		{
			// Restricted to the pick list, with the default text equal to the current text, so the
			// editor can only show the fixed modifier.
			System.String text = getPersistenceModifierStr();
			MdValue v = createMdValue(text);
			v.setDefText(text);
			v.setOnlyFromPickList(true);
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		override public void setPersistenceModifier(MdValue v)
		{
		}
		
		#endregion
		
		#region PrimaryKey modifier

		override public bool isPossiblePrimaryKeyField()
		{
			// Embedded fields never count as primary key fields. The getters in this region return
			// false or null, and the setters do nothing.
			bool tmp_Renamed = false;
			return tmp_Renamed;
		}
		
		override public bool isPrimaryKeyField()
		{
			bool tmp_Renamed = false;
			return tmp_Renamed;
		}
		
		override public System.String getPrimaryKeyStr()
		{
			System.String tmp_Renamed = null;
			return tmp_Renamed;
		}
		
		override public void setPrimaryKeyStr(System.String s)
		{
		}
		
		
		override public MdValue getPrimaryKey()
		{
			System.String text = "false";
			MdValue v = createMdValue(text);
			v.setDefText(text);
			v.setOnlyFromPickList(true);
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		override public void setPrimaryKey(MdValue v)
		{
		}

		#endregion
		
		#region Nullable modifier

		override public System.String getNullValueStr()
		{
			System.String s = XmlUtils.getExtension(element, 38);
			// A null local value with a defaultField present yields the inherited value. With no
			// defaultField, null is returned as is.
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getNullValueStr():s;
			return tmp_Renamed;
		}
		
		override public void setNullValueStr(System.String s)
		{
			System.String defStr = defaultField != null?defaultField.getNullValueStr():null;
			// Example: if defaultField gives "true" and s is "true", null is stored, which clears
			// the extension so the value is inherited. If s is null, "false" is stored explicitly
			// so that "true" is no longer inherited.
			s = fixDefaultString(defStr, s, "false");
			XmlUtils.setExtension(element, 38, s);
		}
		
		private System.String getNullIndicatorStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 36);
			return tmp_Renamed;
		}
		
		private void  setNullIndicatorStr(System.String s)
		{
			XmlUtils.setExtension(element, 36, s);
		}

		override public bool isNullIndicator()
		{
			bool defInd = defaultField != null?defaultField.isNullIndicator():false;
			System.String s = getNullIndicatorStr();
			// With no local value the inherited defInd is used. Any stored text other than "true"
			// reads as false.
			bool tmp_Renamed = s == null?defInd:s.Equals("true");
			return tmp_Renamed;
		}
		
		override public void setNullIndicator(bool nullInd)
		{
			bool defInd = defaultField != null?defaultField.isNullIndicator():false;
			// Only a difference from the default is stored. With defInd false, passing true stores
			// "true", while passing false clears the extension.
			setNullIndicatorStr(defInd == nullInd?null:nullInd?"true":"false");
		}
		
		
		/// <summary>
		/// Normalizes a value before it is stored. A value equal to the inherited def becomes null,
		/// which removes the override. Otherwise a null becomes defValue so the explicit choice
		/// survives, and any other value is kept. When def and s are both null, they count as equal
		/// and null is returned.
		/// </summary>
		private System.String fixDefaultString(System.String def, System.String s, System.String defValue)
		{
			if (!equals(def, s))
			{
				if (s == null)
					s = defValue;
			}
			else
				s = null;
		
			return s;
		}

		protected internal virtual bool equals(System.Object a, System.Object b)
		{
			// Null-safe equality: two nulls are equal, and null compared with non-null is not.
			return a == null?b == null:a.Equals(b);
		}

		override public MdValue getNullValue()
		{
			MdValue v = createMdValue(getNullValueStr());
			v.setPickList(PickLists.NULL_VALUE);
			v.setDefText("default");
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		override public void setNullValue(MdValue v)
		{
			setNullValueStr(v.getText());
		}
		
		
		#endregion
		
		
		#region Fetch Group modifier

		override public System.String getDefaultFetchGroupStr()
		{
			System.String s = XmlUtils.getExtension(element, 39);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getDefaultFetchGroupStr():s;
			return tmp_Renamed;
		}
		
		/// <summary> 
		/// Set string representation of a new value of DefaultFetchGroup modifier of 
		/// the corresponding embedded attribute in metadata. 
		/// </summary>
		/// <seealso cref="MdField.setDefaultFetchGroupStr">
		/// </seealso>
		override public void setDefaultFetchGroupStr(System.String s)
		{
			System.String defStr = defaultField != null?defaultField.getDefaultFetchGroupStr():null;
			// Fallback when s is null and differs from the inherited value: "true" if
			// isDFGFieldByDefault() holds, else "none".
			s = fixDefaultString(defStr, s, isDFGFieldByDefault()?"true":"none");
			XmlUtils.setExtension(element, 39, s);
		}

		
		#endregion
		
		
		/// <summary>
		/// Returns true when this field's refClass appears in a set built from the ancestor chain.
		/// The set holds each ancestor's refClass and their persistent superclasses, plus the
		/// owning class and superclasses of the first non-embedded ancestor. Example: class A has
		/// field b embedding B, and an embedded field of B refers to A; A enters the set through
		/// b's owning class, so the result is cyclic. With no refClass the result is false.
		/// </summary>
		private bool isCyclic()
		{
			if (refClass == null)
				return false;
			java.util.HashSet parents = new java.util.HashSet(5);
			for (MdField field = parent;field != null; )
			{
				MdClass embeddedClass = field.getRefClass();
				addAllClassesToSet(embeddedClass, parents);
				if (field is MdEmbeddedField)
					field = ((MdEmbeddedField) field).parent;
				else
				{
					addAllClassesToSet(field.mdClass, parents);
					field = null;
				}
				// Checked after every step up the chain, so a match at any depth returns early.
				if (parents.contains(refClass))
					return true;
			}
			return false;
		}

		private void addAllClassesToSet(MdClass refClass, java.util.HashSet parents)
		{
			// Walks up through getPcSuperclassMdClass until it reaches null. The HashSet ignores
			// classes already added.
			while (refClass != null)
			{
				parents.add(refClass);
				refClass = refClass.getPcSuperclassMdClass();
			}
		}

		override public void setKeysDependent(MdValue v)
		{
			setKeysDependentStr(v.getText());
		}
		
		override public void setKeysDependentStr(System.String s)
		{
			System.String defStr = defaultField != null?defaultField.getKeysDependentStr():null;
			// Same override pattern as the null value, stored under key 10 with "false" as the
			// fallback.
			s = fixDefaultString(defStr, s, "false");
			XmlUtils.setExtension(element, 10, s);
		}

		
		override public System.String getColElementTypeStrRaw()
		{
			System.String s = XmlUtils.getExtension(element, 41);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getColElementTypeStrRaw():s;
			return tmp_Renamed;
		}
		
		override public void setColElementType(MdValue v)
		{
		}
		override public System.String getColEmbeddedElementStr()
		{
			System.String tmp_Renamed = null;
			return tmp_Renamed;
		}
		
		override public void setColEmbeddedElementStr(System.String s)
		{
		}
		override public System.String getKeyTypeStrRaw()
		{
			// Reads the key-44 value nested under the key-42 extension, falling back to
			// defaultField like the flat keys do.
			System.String s = XmlUtils.getExtension(element, 42, 44);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getKeyTypeStrRaw():s;
			return tmp_Renamed;
		}
		
		override public void setKeyType(MdValue v)
		{
		}
		
		override public System.String getEmbeddedKeyStr()
		{
			System.String tmp_Renamed = null;
			return tmp_Renamed;
		}
		
		override public void setEmbeddedKeyStr(System.String s)
		{
		}
		
		override public System.String getValueTypeStrRaw()
		{
			System.String s = XmlUtils.getExtension(element, 42, 45);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getValueTypeStrRaw():s;
			return tmp_Renamed;
		}

		override public void setValueTypeStr(System.String s)
		{
		}
	
		override public System.String getEmbeddedValueStr()
		{
			System.String tmp_Renamed = null;
			return tmp_Renamed;
		}
		
		override public void setEmbeddedValueStr(System.String s)
		{
		}
		
		override public System.String getArrayEmbeddedElementStr()
		{
			System.String tmp_Renamed = null;
			return tmp_Renamed;
		}
		
		override public void setArrayEmbeddedElementStr(System.String s)
		{
		}
		
		override public System.String getColOrderedStr()
		{
			System.String s = XmlUtils.getExtension(element, 41, 2);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getColOrderedStr():s;
			return tmp_Renamed;
		}
		
		override public System.String getArrayOrderedStr()
		{
			System.String s = XmlUtils.getExtension(element, 43, 2);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getArrayOrderedStr():s;
			return tmp_Renamed;
		}
		
		override public void setColOrderedStr(System.String s)
		{
			System.String defStr = defaultField != null?defaultField.getColOrderedStr():null;
			// The fallback for a null s comes from getColOrderedDefault() rather than a constant.
			// The array variant below always falls back to "true".
			s = fixDefaultString(defStr, s, getColOrderedDefault()?"true":"false");
			XmlUtils.setExtension(element, 41, 2, s);
		}
		
		override public void setArrayOrderedStr(System.String s)
		{
			System.String defStr = defaultField != null?defaultField.getArrayOrderedStr():null;
			s = fixDefaultString(defStr, s, "true");
			XmlUtils.setExtension(element, 43, 2, s);
		}
		override public System.String getColInverseStr()
		{
			// The inverse, inverse-index and link-table accessors read and write only the local
			// extensions and never consult defaultField.
			System.String tmp_Renamed = XmlUtils.getExtension(element, 41, 149);
			return tmp_Renamed;
		}
		
		override public void setColInverseStr(System.String s)
		{
			XmlUtils.setExtension(element, 41, 149, s);
		}
		
		override public void setArrayInverseStr(System.String s)
		{
			XmlUtils.setExtension(element, 43, 149, s);
		}

		override public System.String getColInverseJdbcIndexStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 41, 149, 111);
			return tmp_Renamed;
		}

		
		override public System.String getArrayInverseJdbcIndexStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 43, 149, 111);
			return tmp_Renamed;
		}

		
		public override void setArrayInverseJdbcIndexStr(System.String s)
		{
			XmlUtils.setExtension(element, 43, 149, 111, s);
		}

		public override void setColInverseJdbcIndexStr(System.String s)
		{
			XmlUtils.setExtension(element, 41, 149, 111, s);
		}
		override public System.String getJdbcColLinkTableNameStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 41, 119, 126);
			return tmp_Renamed;
		}

		/// <summary> Get the element that holds the link table info.</summary>
		override public MdElement getLinkTableElement()
		{
			// array/collection on field is stored in 41/43 ext this is old way
			MdElement e = XmlUtils.findExtension(element, 119);
			// A key-119 child directly on the element takes precedence. Only when it is absent is
			// the one nested under the key-41 extension used.
			if (e == null)
			{
				MdElement e2 = XmlUtils.findExtension(element, 41);
				if (e2 != null)
				{
					e = XmlUtils.findExtension(e2, 119);
				}
			}
			MdElement tmp_Renamed = e;
			return tmp_Renamed;
		}

		override public void setJdbcColLinkTableName(MdValue v)
		{
			XmlUtils.setExtension(element, 41, 119, 126, v.getText());
		}


		override public MdValue getArrayOrdered()
		{
			// Reads only the local value, with "true" as the displayed default, unlike
			// getArrayOrderedStr, which inherits from defaultField.
			MdValue v = createMdValue(XmlUtils.getExtension(element, 43, 2));
			v.setPickList(PickLists.BOOLEAN);
			v.setDefText("true");
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		override public void setArrayOrdered(MdValue v)
		{
			XmlUtils.setExtension(element, 43, 2, v.getText());
		}
		
		override public System.String getArrayInverseStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 43, 149);
			return tmp_Renamed;
		}
		
		override public void setArrayInverse(MdValue v)
		{
			XmlUtils.setExtension(element, 43, 149, v.getText());
		}

		
		override public MdValue getArrayInverseJdbcIndex()
		{
			// Built with the constructor rather than createMdValue. Free text is allowed, and
			// "{auto}" is shown when no value is set.
			MdValue v = new MdValue(XmlUtils.getExtension(element, 43, 149, 111));
			v.setPickList(PickLists.NO);
			v.setDefText("{auto}");
			v.setOnlyFromPickList(false);
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		override public void setArrayInverseJdbcIndex(MdValue v)
		{
			XmlUtils.setExtension(element, 43, 149, 111, v.getText());
		}
		
		override public System.String getJdbcArrayLinkTableNameStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 43, 119, 126);
			return tmp_Renamed;
		}
		
		override public void setJdbcArrayLinkTableName(MdValue v)
		{
			XmlUtils.setExtension(element, 43, 119, 126, v.getText());
		}

		override public System.String getJdbcMapLinkTableNameStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 42, 119, 126);
			return tmp_Renamed;
		}
		
		override public void setJdbcMapLinkTableName(MdValue v)
		{
			XmlUtils.setExtension(element, 42, 119, 126, v.getText());
		}
		
		override public void setJdbcUseJoinStr(System.String s)
		{
			XmlUtils.setExtension(element, 128, s);
		}
		
		override public System.String getJdbcUseJoinStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 128);
			return tmp_Renamed;
		}

		/// <summary> Used for FetchGroup modifier</summary>
		override public MdValue getFetchGroup()
		{
			// The current value comes from the key-6 extension. The pick list holds the owning
			// class's fetch group names in list order.
			MdValue v = createMdValue(XmlUtils.getExtension(element, 6));
			java.util.List lst = mdClass.getFetchGroupList();
			int sz = lst.size();
			java.util.List pick = new java.util.ArrayList(sz);
			for (int i = 0; i < sz; i++)
			{
				MdFetchGroup fg = (MdFetchGroup) lst.get(i);
				pick.add(fg.getName());
			}
			v.setPickList(pick);
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		override public void setFetchGroupStr(System.String s)
		{
			XmlUtils.setExtension(element, 6, s);
		}
		
		override public System.String getJdbcConstraintStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 106);
			return tmp_Renamed;
		}
		
		override public void setJdbcConstraintStr(System.String s)
		{
			XmlUtils.setExtension(element, 106, s);
		}
		
		/// <summary> Used for collection, array and map table properties.</summary>
		override public MdElement getCollectionArrayOrMapElement()
		{
			// Categories 7, 8 and 9 map to extension keys 41, 43 and 42. Any other category yields
			// null, which isManaged, setManaged and clearManaged treat as nothing to do.
			switch (category)
			{
				
				case 7: 
					return XmlUtils.findOrCreateExtension(element, 41);
				
				case 8: 
					return XmlUtils.findOrCreateExtension(element, 43);
				
				case 9: 
					return XmlUtils.findOrCreateExtension(element, 42);
				
				default: 
					return null;
				
			}
		}
		/// <summary> Used for collection, array and map managed property</summary>
		override public System.String getColOrderingStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 41, 15);
			return tmp_Renamed;
		}
		
		/// <summary> Used for collection, array and map managed property</summary>
		override public void setColOrderingStr(System.String s)
		{
			XmlUtils.setExtension(element, 41, 15, s);
		}
		
		/// <summary> Used for collection, array and map managed property</summary>
		override public System.String getArrayOrderingStr()
		{
			System.String tmp_Renamed = XmlUtils.getExtension(element, 43, 15);
			return tmp_Renamed;
		}
		
		/// <summary> Used for collection, array and map managed property</summary>
		override public void setArrayOrderingStr(System.String s)
		{
			XmlUtils.setExtension(element, 43, 15, s);
		}
		/// <summary> Used for collection and array ordering property</summary>
		override public MdValue getOrdering()
		{
			
			switch (category)
			{
				
				case 7: 
					return getOrdering(41);
				
				case 8: 
					// For category 8, NA is reported whenever isEmbedded() is true, even though
					// setOrdering still stores a value for that category.
					if (isEmbedded())
						return MdValue.NA;
					return getOrdering(43);
				
				default: 
					return MdValue.NA;
				
			}
		}
		
		/// <summary> Used for collection and array ordering property.</summary>
		override public void setOrdering(MdValue v)
		{
			switch (category)
			{
				
				case 7: 
					setOrdering(41, v);
					break;
				
				case 8: 
					setOrdering(43, v);
					break;
				
				default: 
					break;
				
			}
		}
		
		private MdValue getOrdering(int key)
		{
			MdValue v = createMdValue(XmlUtils.getExtension(element, key, 15));
			MdValue ordered = getOrdered();
			bool ord = ordered.getBool();
			bool defOrd = ordered.getDefBool();
			// Explicit ordered text decides the default; otherwise its default applies. Example:
			// ordered text null with defOrd true gives defValue true, so the default text is
			// "{order by index in list}", without the red color.
			bool defValue = ordered.getText() != null?ord:defOrd;
			if (ord || defOrd)
			{
				v.setDefText(!defValue?"{none}":"{order by index in list}");
				// Red marks that ordering is actually switched on, not merely on by default.
				if (ord)
					v.setColor(java.awt.Color.red);
			}
			else
			{
				v.setDefText("{none}");
				// When ordering is off both explicitly and by default, free text is accepted and
				// "{none}" is shown.
				v.setOnlyFromPickList(false);
			}
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		private void setOrdering(int key, MdValue v)
		{
			XmlUtils.setExtension(element, key, 15, v.getText());
		}
		
		public override MdElement findOrCreateLinkTableElement(System.String type)
		{
			// Finds or creates the container extension named by type, then its key-119 child. A
			// null child is delegated to defaultField when one exists; otherwise the child is
			// attached to the container if it is not already there.
			MdElement tmp = XmlUtils.findOrCreateExtension(element, type);
			MdElement e = XmlUtils.findOrCreateExtension(tmp, 119);
			MdElement tmp_Renamed;
			if (e == null && defaultField != null)
				tmp_Renamed = defaultField.findOrCreateLinkTableElement(type);
			else
			{
				if (XmlUtils.findExtension(tmp, 119) == null)
					tmp.addContent(e);
				tmp_Renamed = e;
			}
			return tmp_Renamed;
		}
		
		override public bool isManaged()
		{
			MdElement e = getCollectionArrayOrMapElement();
			if (e == null)
				return false;
			System.String s = XmlUtils.getExtension(e, 22);
			// An absent key-22 value defers to isManagedByDefault(). Otherwise only the exact text
			// "true" counts as managed.
			bool tmp_Renamed = s == null?isManagedByDefault():"true".Equals(s);
			return tmp_Renamed;
		}
		
		override public void setManaged(bool on)
		{
			MdElement e = getCollectionArrayOrMapElement();
			if (e == null)
				return ;
			XmlUtils.setExtension(e, 22, on?"true":"false");
		}
		
		override public void clearManaged()
		{
			MdElement e = getCollectionArrayOrMapElement();
			if (e == null)
				return ;
			// Storing null removes the explicit setting, so isManaged goes back to
			// isManagedByDefault().
			XmlUtils.setExtension(e, 22, (System.String) null);
		}
		
		
		/// <summary> Gets the SCO factory that handles this attribute.</summary>
		/// <returns> The factory class or interface name or null if the default SCO supports it.
		/// </returns>
		override public MdClassNameValue getScoFactory()
		{
			MdClassNameValue v = new MdClassNameValue(XmlUtils.getExtension(element, 32));
			// Assumes the owning class is an MdClassOrInterface. Without a data store, no default
			// text or pick list is set, but free text is still accepted.
			MdDataStore dataStore = ((MdClassOrInterface) mdClass).getMdDataStore();
			if (dataStore != null)
			{
				v.setDefText(dataStore.getDefaultSCOFactory(fieldType));
				v.setPickList(dataStore.getValidSCOFactoryList(fieldType));
			}
			v.setOnlyFromPickList(false);
			MdClassNameValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		/// <summary> Set the SCO factory that handles this attribute.</summary>
		override public void setScoFactory(MdClassNameValue v)
		{
			XmlUtils.setExtension(element, 32, v.getText());
		}
		
		/// <summary> 
		/// Gets the externalizer that handles this attribute. 
		/// </summary>
		/// <returns>The name or null if the default is used.</returns>
		override public System.String getExternalizerStr()
		{
			System.String s = XmlUtils.getExtension(element, 33);
			System.String tmp_Renamed = (s == null && defaultField != null)?defaultField.getExternalizerStr():s;
			return tmp_Renamed;
		}
		
		/// <summary> 
		/// Sets the externalizer that handles this attribute.
		/// </summary>
		/// <param name="s">The name or null to use the default.
		/// </param>
		override public void setExternalizerStr(System.String s)
		{
			if (s != null)
				setPersistenceModifierInt(1);
			XmlUtils.setExtension(element, 33, s);
			analyze();
		}
		
		public override FieldMetaData findFieldMetaDataImpl(ClassMetaData classMetaData)
		{
			// When the parent has field metadata, this field is looked up inside it by name.
			// Otherwise the base lookup against classMetaData is used.
			FieldMetaData pfmd = parent.fmd;
			if (pfmd != null)
				return pfmd.findEmbeddedFmd(getName()); // fmd is [], [][] or ArrayResolver
			else
				return base.findFieldMetaDataImpl(classMetaData);
		}

		public virtual MdField getParentField()
		{
			MdField tmp_Renamed = parent;
			return tmp_Renamed;
		}

		override public bool _removeLinkTable()
		{
			// Looks under key 43 for category 8 and key 41 for category 7. It returns true only
			// when a key-119 child existed there and was removed.
			MdElement p = null;
			if (category == 8)
			{
				p = XmlUtils.findExtension(element, 43);
			}
			if (category == 7)
			{
				p = XmlUtils.findExtension(element, 41);
			}
			if (p != null)
			{
				MdElement lte = XmlUtils.findExtension(p, 119);
				if (lte != null)
				{
					XmlUtils.removeExtensions(p, 119);
					return true;
				}
			}
			return false;
		}

	}
}
