/*
 * Builds the PropertyDescriptor sets that data binding uses to show persistent objects and their
 * collections. PropertyDescriptorHelper.GetItemProperties looks at the chain of list accessors and
 * returns one of four sets: the root type's properties, a single "value" column for primitive
 * collections, Key/Value columns for dictionaries, or the properties of the element or referenced
 * type. Both type-keyed sets are cached in a Hashtable that the caller supplies.
 * PersistentPropertyDescriptor reads through chains of value-type parents and wraps collections
 * and references in wrapper objects. It writes by converting the value, skipping unchanged values
 * and copying parent structs back. Self and State descriptors expose the object itself and a
 * one-character lifecycle mark, alongside an identity Hashtable, a one-element replay enumerator
 * and a cross-AppDomain result carrier.
 */
namespace OpenAccess.RT
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;

	using System.Diagnostics;
	using System.Globalization;
	using System.Reflection;
	using System.Text;

	using OpenAccess.SPI.dataobjects;

	/// <summary>
	/// Used for providing databinding support. Wraps an associated type
	/// so that the propery table of the wrapper can be provided.
	/// </summary>
	internal class PersistentPropertyDescriptor : PropertyDescriptor, IExtendedPropertyDescriptor
	{
		/// <summary>
		/// Joins parent property names to the leaf name in GetName; parents Address and Geo with
		/// name Lat give "Address:Geo:Lat".
		/// </summary>
		internal const string SEP = ":";

		private string declaringName;
		private string name;
		private PropertyInfo pi;
		/// <summary>
		/// Value-type properties walked in order from the bound component to the object that
		/// declares pi; null when pi sits directly on the component.
		/// </summary>
		private PropertyInfo[] parents;
		/// <summary>
		/// Descriptor found by name on pi's declaring type; every read, write, reset and read-only
		/// check is delegated to it.
		/// </summary>
		private PropertyDescriptor origPD;
		/// <summary>
		/// Callers in this file pass IsReference of the property's type, so this is true for single
		/// non-string, non-enumerable objects rather than collections or values.
		/// </summary>
		private bool wrappedReference;
		private IModifiable txnAllowsModification;
		private bool isDictionary;
		/// <summary>
		/// Type shown to binding; the constructor replaces non-primitive types with IList unless
		/// the property is a reference that keeps its own converter.
		/// </summary>
		private Type propertyType;
		/// <summary>
		/// Type whose properties GetItemProperties exposes one level down: the referenced type for
		/// references, otherwise the collection's item type.
		/// </summary>
		private Type realPropertyType;
		private bool isNullable; // set to true for Nullable<T> properties
		/// <summary>
		/// True when the property needs a wrapper and had no TypeConverterAttribute of its own;
		/// GetValue then returns a Wrapper4Reference instead of the raw value.
		/// </summary>
		private bool generateWrapper;

		public bool IsWrappedReference
		{
			get
			{
				return this.wrappedReference;
			}
		}

		/// <summary>
		/// With no parents the name is returned unchanged, so descriptor names only gain prefixes
		/// for flattened struct members.
		/// </summary>
		private static string GetName(string name, PropertyInfo[] parents)
		{
			if (null == parents)
				return name;

			StringBuilder sb = new StringBuilder(200);
			foreach (PropertyInfo property in parents)
			{
				sb.Append(property.Name);
				sb.Append(SEP);
			}

			sb.Append(name);

			return sb.ToString();
		}

		private static bool IsPersistenceCapable(Type c)
		{
			return typeof(PersistenceCapable).IsAssignableFrom(c);
		}

		/// <summary>
		/// Copies pi's attributes into AttributeArray and installs a TypeConverterImpl converter
		/// when the property is a reference or its type implements PersistenceCapable. With 3
		/// attributes and no converter, the array grows to 4, the last slot gets the converter and
		/// generateWrapper becomes true. If a converter sits at index 1, the array stays at 3,
		/// index 1 is overwritten and generateWrapper stays false.
		/// </summary>
		private void CopyAttributes_CalcWrapper(PropertyInfo pi, Type t, bool isReallyRef)
		{
			bool needWrapper = isReallyRef || IsPersistenceCapable(t);

			object[] origAttrs = pi.GetCustomAttributes(false);
			int converterAttributeNr = -1;
			if (needWrapper)
			{
				for (int ii = 0; ii < origAttrs.Length; ii++)
				{
					if (origAttrs[ii] is TypeConverterAttribute)
					{
						converterAttributeNr = ii;
						break;
					}
				}
			}
			// An extra slot is needed only when a wrapper is required and no converter attribute
			// already exists to overwrite.
			int addnr = converterAttributeNr != -1 || !needWrapper ? 0 : 1;
			Attribute[] attrs = new Attribute[origAttrs.Length + addnr];
			for (int ii = 0; ii < origAttrs.Length; ii++)
			{
				attrs[ii] = (Attribute)origAttrs[ii];
			}
			this.generateWrapper = converterAttributeNr == -1 && needWrapper;
			if (needWrapper)
			{
				if (converterAttributeNr == -1)
					converterAttributeNr = attrs.Length - 1;
				attrs[converterAttributeNr] = new TypeConverterAttribute(typeof(TypeConverterImpl));
			}
			this.AttributeArray = attrs;
		}

		/// <summary>
		/// FindPD must run before CopyAttributes_CalcWrapper because the latter reads
		/// origPD.PropertyType. propertyTypeOverride comes from dictionary Key/Value descriptors
		/// and replaces the declared object-typed property of the pair.
		/// </summary>
		internal PersistentPropertyDescriptor(string declName, string name, PropertyInfo pi, bool wrappedReference, IModifiable txnAllows, PropertyInfo[] parents, Type propertyTypeOverride)
			: base(GetName(name, parents), null)
		{
			this.declaringName = declName;
			this.name = name;
			this.pi = pi;
			this.origPD = FindPD(pi);
			this.wrappedReference = wrappedReference;
			CopyAttributes_CalcWrapper(pi, origPD.PropertyType, wrappedReference);
			this.txnAllowsModification = txnAllows;
			this.parents = parents;
			this.isDictionary = DerivesFrom(origPD.PropertyType, typeof(IDictionary));
			this.propertyType = origPD.PropertyType;
			
			// Nullable detection runs before the override is applied, so it always reflects the
			// declared property type.
			if (this.propertyType.IsGenericType && this.propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
				this.isNullable = true;

			if (propertyTypeOverride != null)
				this.propertyType = propertyTypeOverride;

			// A List<Order> property that is not a reference becomes IList. A Customer reference
			// without its own converter also becomes IList because generateWrapper is set. String
			// and int stay as they are.
			if (!IsPrimitive(this.propertyType))
			{
				if (!wrappedReference || this.generateWrapper)
				{
					this.propertyType = typeof(IList);
				}
			}
			
			if (wrappedReference)
			{
				// Non-references take ItemType here, which may throw for generic property types
				// other than closed IList<T> that lack an ItemTypeAttribute, so such properties
				// fail at construction.
				this.realPropertyType = propertyTypeOverride != null ? propertyTypeOverride : origPD.PropertyType;
			}
			else
				this.realPropertyType = ItemType;
		}

		/// <summary>
		/// Linear search by exact name over the declaring type's descriptors; the first match wins
		/// and null is returned when none matches.
		/// </summary>
		private static PropertyDescriptor FindPD(PropertyInfo pi)
		{
			string name = pi.Name;
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(pi.DeclaringType))
			{
				if (name.Equals(pd.Name))
					return pd;
			}
			return null;
		}

		public override bool IsReadOnly
		{
			get
			{
				// Evaluated on every call, so the column becomes editable or read-only as the
				// transaction's Modifiable state changes.
				return !txnAllowsModification.Modifiable || origPD.IsReadOnly;
			}
		}

		public override bool CanResetValue(object component)
		{
			return origPD.CanResetValue(component);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return origPD.ShouldSerializeValue(component);
		}

		public override void ResetValue(object component)
		{
			origPD.ResetValue(component);
		}


		/// <summary>
		/// Unwraps an EditableObjectWrapper, descends through parents, then chooses a wrapper by
		/// collection kind. A null property value is returned as DBNull.Value. The checks run
		/// dictionary first, then IList before generic IList, so a List&lt;T&gt; that also
		/// implements non-generic IList gets Wrapper4IList, and ICollection is the last collection
		/// case.
		/// </summary>
		public override object GetValue(object component)
		{
			try
			{
				EditableObjectWrapper eo = component as EditableObjectWrapper;
				if (eo != null)
					component = eo.Value;
				if (parents != null)
				{
					for (int ii = 0; ii < parents.Length; ii++)
					{
						component = parents[ii].GetValue(component, null);
					}
				}
				if (!wrappedReference)
				{
					// If the type is IDictionary we want to set IDictionary specific metadata
					if (IsIDictionary)
					{
						IDictionary dict = (IDictionary)origPD.GetValue(component);
						if (dict == null)
							return DBNull.Value;

						return new Wrapper4IDictionary(dict, KeyType, ValueType, txnAllowsModification);
					}						
					if (IsIList)
					{
						IList list = (IList)origPD.GetValue(component);
						if (list == null)
							return DBNull.Value;

						Type elType = ItemType;
						return new Wrapper4IList(list, elType, IsPrimitive(elType), txnAllowsModification);
					}

					if (IsGenericIList)
					{
						IEnumerable list = (IEnumerable) origPD.GetValue(component);
						if (list == null)
							return DBNull.Value;

						Type elType = ItemType;
						// The element type is only known at run time, so the generic wrapper is
						// closed and constructed by reflection through its (object, Type, bool,
						// IModifiable) constructor.
						Type tempInstance = typeof(Wrapper4GenericIList<>).MakeGenericType(elType);
						ConstructorInfo info = tempInstance.GetConstructor(new Type[] {typeof(object), typeof(Type), typeof(bool), typeof(IModifiable)});
						return info.Invoke(new object[] {list, elType, IsPrimitive(elType), txnAllowsModification});
					}

					if (IsICollection)
					{
						ICollection col = (ICollection)origPD.GetValue(component);
						if (col == null)
							return DBNull.Value;
						Type elType = ItemType;
						return new Wrapper4ICollection(col, IsPrimitive(elType), txnAllowsModification);
					}
					object val = origPD.GetValue(component);
					if (val == null)
						return DBNull.Value;
					return val;
				}
				else
				{
					if (this.generateWrapper)
					{
						// The wrapper receives the owning component and pi rather than the
						// property's current value.
						return new Wrapper4Reference(component, pi, txnAllowsModification);
					}
					else
					{
						object val = origPD.GetValue(component);
						if (val == null)
							return DBNull.Value;
						return val;
					}	
				}
			}
			catch (TargetException)
			{
				// Reflection target errors, thrown directly or wrapped in a
				// TargetInvocationException, read as DBNull; all other invocation errors
				// propagate.
				return DBNull.Value;
			}
			catch (TargetInvocationException e)
			{
				if (e.InnerException is TargetException)
				{
					return DBNull.Value;
				}
				throw;
			}
		}

		

		/// <summary>
		/// Writes to a struct returned by GetValue only change a boxed copy. The parent branch
		/// therefore collects the chain first, sets the leaf, then writes each copy back into its
		/// parent from the innermost outward. For parents [Address, Geo], parentObjects is
		/// [component, address, geo]; Lat is set on geo, then address.Geo = geo, then
		/// component.Address = address. This branch returns before the conversion, the
		/// unchanged-value check and the error reporting below.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			EditableObjectWrapper eo = component as EditableObjectWrapper;
			if (eo != null)
			{
				eo.Trace("SetValue");
				component = eo.Value;
			}

			if (parents != null)
			{
				object[] parentObjects = new object[parents.Length + 1];
				parentObjects[0] = component;
				for (int ii = 0; ii < parents.Length; ii++)
				{
					parentObjects[ii + 1] = parents[ii].GetValue(parentObjects[ii], null);
				}
				origPD.SetValue(parentObjects[parents.Length], value);
				for (int ii = parents.Length - 1; ii >= 0; ii--)
				{
					parents[ii].SetValue(parentObjects[ii], parentObjects[ii + 1], null);
				}
				return;
			}

			// DBNull becomes null for strings. For Nullable<T> it also becomes null, and other
			// values are converted to T with invariant culture, so "42" becomes 42 for an int?
			// property.
			if ((value == DBNull.Value) && (propertyType == typeof(string)))
				value = null;
			else if (isNullable)
			{
				if (value == DBNull.Value)
					value = null;
				if (value != null)
					value = Convert.ChangeType(value, PropertyType.GetGenericArguments()[0], CultureInfo.InvariantCulture);
			}
			else if (value != null)
			{
				// References are converted only when the value is not assignable to the real type.
				// Other values are converted whenever their runtime type differs from
				// propertyType, so a long 5 becomes int 5 for an int property.
				if (wrappedReference)
				{
					if (!RealPropertyType.IsAssignableFrom(value.GetType()))
						value = Convert.ChangeType(value, RealPropertyType, CultureInfo.InvariantCulture);
				}
				else if (propertyType != value.GetType())
				{
					value = Convert.ChangeType(value, propertyType, CultureInfo.InvariantCulture);
				}
			}

			try
			{
				try
				{
					// Unchanged values are not written again: references compare by identity,
					// other properties by Equals, and properties exposed as IList are always
					// written.
					object existingValue = origPD.GetValue(component);
					if (wrappedReference)
					{
						if (existingValue == value)
							return;
					}
					else if (propertyType != typeof(IList))
					{
						if (existingValue == value || ((existingValue != null && value != null) && existingValue.Equals(value)))
							return;
					}
					origPD.SetValue(component, value);
					if (eo != null)
						eo.ResetError();
				}
				catch (TargetInvocationException inner)
				{
					// Unwraps the setter's own exception so the outer handler and the caller see
					// it rather than the reflection wrapper.
					throw inner.InnerException;
				}
			}
			catch (Exception e)
			{
				if (eo != null)
					eo.SetError(e, this.Name);
				throw;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return propertyType;
			}
		}

		public Type RealPropertyType
		{
			get
			{
				return realPropertyType;
			}
		}

		public bool IsPrimitiveCollection
		{
			get
			{
				// Only non-dictionary collections with a primitive item type count;
				// GetItemProperties then exposes them through a single "value" column.
				if (!IsICollection || IsIDictionary)
					return false;
				return IsPrimitive(ItemType);
			}
		}

		public Type KeyType
		{
			get
			{
				// Both KeyType and ValueType come from the ItemTypeAttribute and fall back to
				// object when none is found.
				ItemTypeAttribute attr = GetItemTypeAttribute();
				if (attr != null)
					return attr.KeyType;

				return typeof(object);
			}
		}

		public Type ValueType
		{
			get
			{
				ItemTypeAttribute attr = GetItemTypeAttribute();
				if (attr != null)
					return attr.ValueType;

				return typeof(object);
			}
		}

		private Type ItemType
		{
			get
			{
				ItemTypeAttribute attr = GetItemTypeAttribute();
				if (attr != null)
					return attr.ItemType;
				
				return typeof(object);
			}
		}

		private static bool DerivesFrom(Type subOrEqual, Type interfaceOrBase)
		{
			return interfaceOrBase.IsAssignableFrom(subOrEqual);
		}

		/// <summary>
		/// Lookup order: exactly one ItemTypeAttribute on the property wins; Nullable properties
		/// return null; generic property types yield a synthesized attribute only for a generic
		/// IList with one closed argument and throw otherwise; non-generic types fall back to the
		/// backing field's attribute.
		/// </summary>
		private ItemTypeAttribute GetItemTypeAttribute()
		{
			object[] attrs = pi.GetCustomAttributes(typeof(ItemTypeAttribute), true);
			if (attrs.Length == 1)
				return (ItemTypeAttribute)attrs[0];

			if (this.isNullable)
				return null;

			if (pi.PropertyType.IsGenericType)
			{
				Type[] itemType = pi.PropertyType.GetGenericArguments();
				if (IsGenericIList && (itemType.Length == 1) && (!itemType[0].IsGenericParameter))
				{
					return new ItemTypeAttribute(itemType[0]);
				}
				else
				{
					throw new Exception("not supported or not implemented");
				}
			}
			else
			{
				object[] tattrs = null;
				Type t = pi.DeclaringType;
				string name = pi.Name;
				string name2 = name.ToLower(CultureInfo.InvariantCulture);
				// Lowercases the first character to guess the backing field, so "OrderLines" gives
				// "orderLines"; if no such field exists, "_orderLines" is tried
				// case-insensitively.
				name = name2.Substring(0, 1) + name.Substring(1, name.Length - 1);

				FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null)
				{
					tattrs = field.GetCustomAttributes(typeof(ItemTypeAttribute), false);
				}
				else
				{
					field = t.GetField("_" + name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (field != null)
					{
						tattrs = field.GetCustomAttributes(typeof(ItemTypeAttribute), false);
					}
				}

				if (tattrs == null || tattrs.Length == 0)
					return null;

				return (ItemTypeAttribute)tattrs[0];
			}
		}

		/// <summary>
		/// Treats string and value types that don't implement PersistenceCapable as primitive,
		/// unwrapping Nullable first; int?, DateTime and string are primitive, a
		/// persistence-capable struct is not.
		/// </summary>
		private bool IsPrimitive(Type t)
		{
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Nullable<>)))
			{
				return IsPrimitive(t.GetGenericArguments()[0]);
			}
			return (t == typeof(string)) || (t.IsValueType && !DerivesFrom(t, typeof(PersistenceCapable)));
		}

		public bool IsICollection
		{
			get
			{
				return DerivesFrom(origPD.PropertyType, typeof(System.Collections.ICollection));
			}
		}

		private bool IsIList
		{
			get
			{
				return DerivesFrom(origPD.PropertyType, typeof(System.Collections.IList));
			}
		}

		private bool IsGenericIList
		{
			get
			{
				bool isGeneric = false;
				if (origPD.PropertyType.IsInterface)
				{
					// Open IList<T> interfaces are matched by generic definition; class types are
					// matched by the generic definitions of the interfaces they implement.
					if (origPD.PropertyType == typeof(IList<>) || (origPD.PropertyType.IsGenericType && origPD.PropertyType.GetGenericTypeDefinition() == typeof(IList<>)))
						isGeneric = true;
					else
						isGeneric = false;
				}
				else
				{
					// Class types match when any implemented interface is a constructed IList<>;
					// an interface-typed property such as ICollection<T> never matches.
					foreach (Type itf in origPD.PropertyType.GetInterfaces())
					{
						if (itf.IsGenericType && itf.GetGenericTypeDefinition() == typeof(IList<>))
							isGeneric = true;
					}
				}

				return isGeneric;
			}
		}

		public bool IsIDictionary
		{
			get
			{
				// Fixed in the constructor from the declared type, so a type override does not
				// change it.
				return isDictionary;
			}
		}

		public override Type ComponentType
		{
			get
			{
				// Reports the type that declares pi, which for flattened struct members is the
				// struct type, not the bound root type.
				return origPD.ComponentType;
			}
		}
	}

	/// <summary>
	/// Hashtable which handles equal objects as different. ;-)
	/// </summary>
	internal sealed class PointerHashtable : Hashtable
	{
		/// <summary>
		/// Keys are hashed and compared by identity, so two distinct objects that are Equal occupy
		/// separate entries.
		/// </summary>
		internal PointerHashtable() : base()
		{
		}

		internal PointerHashtable(int s) : base(s)
		{
		}

		override protected int GetHash(object obj)
		{
			return java.lang.System.identityHashCode(obj);
		}

		override protected bool KeyEquals(object obj1, object obj2)
		{
			return object.ReferenceEquals(obj1, obj2);
		}
	}

	/// <summary>
	/// Single column named "value" for the elements of primitive collections; its editability
	/// follows the transaction's Modifiable state.
	/// </summary>
	internal class PrimitivePropertyDescriptor : PropertyDescriptor
	{
		private Type propertyType;
		private bool designMode;
		private IModifiable txnAllowsModification;

		internal PrimitivePropertyDescriptor(Type pType, bool designMode, IModifiable m)
			: base("value", null)
		{
			propertyType = pType;
			this.designMode = designMode;
			this.txnAllowsModification = m;
		}

		public override bool IsReadOnly
		{
			get
			{
				return !txnAllowsModification.Modifiable;
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
		}



		public override object GetValue(object component)
		{
			// In design mode the component is returned as is; at run time a PrimitiveHolder is
			// unwrapped to its Value.
			if (designMode)
				return component;
			if (component is PrimitiveHolder)
			{
				return ((PrimitiveHolder)component).Value;
			}
			return component;
		}

		/// <summary>
		/// Only PrimitiveHolder components are written; writes to any other component are silently
		/// ignored.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			if (component is PrimitiveHolder)
			{
				((PrimitiveHolder)component).Value = value;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return propertyType;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return null; // should not be used at all
			}
		}
	}

	/// <summary>
	/// Exposes the PropertyType
	/// </summary>
	[Serializable]
	public class PropertyDescription
	{
		/// <summary>
		/// Serializable description of one property, held as type name strings rather than Type
		/// objects.
		/// </summary>
		private string name;
		private string typeName;
		private string itemTypeName;
		private string keyTypeName;
		private string valueTypeName;
		private bool readOnly;

		internal PropertyDescription(string name, string tname, string itname, string ktname, string vtname, bool roFlag)
		{
			this.name = name;
			this.typeName = tname;
			this.itemTypeName = itname;
			this.keyTypeName = ktname;
			this.valueTypeName = vtname;
			this.readOnly = roFlag;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string TypeName
		{
			get
			{
				return typeName;
			}
		}

		public string ItemTypeName
		{
			get
			{
				return itemTypeName;
			}
		}

		public string KeyTypeName
		{
			get
			{
				return keyTypeName;
			}
		}

		public string ValueTypeName
		{
			get
			{
				return valueTypeName;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return readOnly;
			}
		}

	}

	public class PropertyDescriptorHelper
	{
		/// <summary>
		/// The cache maps a Type to its PropertyDescriptorCollection and is shared with the caller,
		/// who may pass the same table to several helpers.
		/// </summary>
		private Type _rootType;
		private Hashtable _type2Properties;
		private bool _designMode;

		public PropertyDescriptorHelper(Type rootType, Hashtable type2Properties, bool designMode)
		{
			// A null root type is replaced with object, and a null cache with a new table.
			if (null == rootType)
				this._rootType = typeof(object);
			else
				this._rootType = rootType;

			if (null == type2Properties)
				this._type2Properties = new Hashtable();
			else
				this._type2Properties = type2Properties;

			this._designMode = designMode;
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors, IModifiable txnAllowsModification)
		{
			if (txnAllowsModification == null)
				txnAllowsModification = Modifiable.Never;
			return GetItemProperties(listAccessors, this._rootType, this._type2Properties, this._designMode, txnAllowsModification);
		}

		/// <summary>
		/// Cached collections are keyed by Type only, so descriptors built with the first call's
		/// DesignMode and modification source are returned for later calls on the same type.
		/// </summary>
		public static PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors, Type rootType, Hashtable type2Properties, bool DesignMode, IModifiable txnAllowsModification)
		{
			if (null == listAccessors || listAccessors.Length == 0)
			{
				if (null == rootType)
					return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
				
				PropertyDescriptorCollection col2 = (PropertyDescriptorCollection)type2Properties[rootType];
				if (null == col2)
				{
					col2 = new PropertyDescriptorCollection((PropertyDescriptor[])GetPropertyDescriptors(rootType, DesignMode, txnAllowsModification).ToArray(typeof(PropertyDescriptor)));
					type2Properties[rootType] = col2;
				}
				return col2;
			}

			PropertyDescriptor last = listAccessors[listAccessors.Length - 1];
			// The last accessor must implement IExtendedPropertyDescriptor; any other descriptor
			// fails this cast.
			IExtendedPropertyDescriptor ipd = (IExtendedPropertyDescriptor)last;

			// Guards endless nesting on self-referencing types. Beyond four accessors, if the last
			// two share key, value and real types, for example five accessors ending in Manager
			// and then Manager again, an empty collection is returned.
			if (listAccessors.Length > 4)
			{
				PropertyDescriptor pass_last = listAccessors[listAccessors.Length - 2];
				IExtendedPropertyDescriptor ipd2 = (IExtendedPropertyDescriptor)pass_last;
				if (ipd.KeyType == ipd2.KeyType && ipd.RealPropertyType.Equals(ipd2.RealPropertyType) && ipd.ValueType == ipd2.ValueType)
				{
					return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
				}
			}

			if (ipd.IsPrimitiveCollection)
			{
				PrimitivePropertyDescriptor pd = new PrimitivePropertyDescriptor(ipd.RealPropertyType, DesignMode, txnAllowsModification);
				return new PropertyDescriptorCollection(new PropertyDescriptor[] { pd });
			}
			else if (ipd.IsIDictionary)
			{
				return GetPropertyDescriptorsForIDictionary(ipd, DesignMode, txnAllowsModification);
			}
			else
			{
				// The element or referenced type's descriptors are cached under RealPropertyType,
				// the same table used for root types.
				PropertyDescriptorCollection col = (PropertyDescriptorCollection)type2Properties[ipd.RealPropertyType];
				if (null == col)
				{
					col = new PropertyDescriptorCollection((PropertyDescriptor[])GetPropertyDescriptors(ipd.RealPropertyType, DesignMode, txnAllowsModification).ToArray(typeof(PropertyDescriptor)));
					type2Properties[ipd.RealPropertyType] = col;
				}
				return col;
			}
		}

		/// <summary>
		/// Joins accessor names with dots and trims the trailing one, so Orders then Lines gives
		/// "Orders.Lines"; null or empty yields "".
		/// </summary>
		internal static string GetListName(PropertyDescriptor[] listAccessors)
		{
			if (listAccessors == null || listAccessors.Length == 0)
				return "";
			StringBuilder sb = new StringBuilder();
			foreach (PropertyDescriptor pd in listAccessors)
			{
				sb.Append(pd.Name);
				sb.Append(".");
			}
			sb.Length = sb.Length - 1;
			return sb.ToString();
		}

		/// <summary>
		/// Exposes exactly two columns over Wrapper4IDictionary.KeyValuePair. At run time each
		/// column's type is overridden with the dictionary's key or value type, and it is treated
		/// as a reference per IsReference.
		/// </summary>
		private static PropertyDescriptorCollection GetPropertyDescriptorsForIDictionary(IExtendedPropertyDescriptor pd, bool DesignMode, IModifiable txnAllowsModification)
		{
			PropertyDescriptor[] pds = new PropertyDescriptor[2];

			if (DesignMode)
			{
				pds[0] = new DesignTimePropertyDescriptor(typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Key"), null, null);
				pds[1] = new DesignTimePropertyDescriptor(typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Value"), null, null);
			}
			else
			{
				PropertyInfo key = typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Key");
				pds[0] = new PersistentPropertyDescriptor(null, "Key", key, IsReference(pd.KeyType), txnAllowsModification, null, pd.KeyType);

				PropertyInfo val = typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Value");
				pds[1] = new PersistentPropertyDescriptor(null, "Value", val, IsReference(pd.ValueType), txnAllowsModification, null, pd.ValueType);
			}

			return new PropertyDescriptorCollection(pds);
		}

		private static ArrayList GetPropertyDescriptors(Type t, bool DesignMode, IModifiable txnAllowsModification)
		{
			return GetPropertyDescriptors(t, null, DesignMode, txnAllowsModification);
		}

		/// <summary>
		/// Checks for PersistentAttribute, unlike the PersistentPropertyDescriptor helper of the
		/// same name, which checks the PersistenceCapable interface.
		/// </summary>
		private static bool IsPersistenceCapable(Type t)
		{
			return t.GetCustomAttributes(typeof(PersistentAttribute), false).Length > 0;
		}

		private static bool GetPropsFromConfig()
		{
			bool val = false;
			string specialProperty = System.Configuration.ConfigurationManager.AppSettings["OpenAccessSpecialPropertyDescriptors"];
			// The app setting must equal "true" exactly; any other value, or its absence, leaves
			// the special columns off.
			if (specialProperty != null)
				val = "true".Equals(specialProperty);

			return val;
		}

		/// <summary>
		/// Read once during static initialization, so changing the setting takes effect only after
		/// a restart.
		/// </summary>
		private static bool enableSpecialProperties = GetPropsFromConfig();

		private static ArrayList GetPropertyDescriptors(Type t, PropertyInfo[] parents, bool DesignMode, IModifiable txnAllowsModification)
		{
			PropertyInfo[] props = t.GetProperties();

			ArrayList arr = new ArrayList(2 + props.Length);
			// The Self and State columns come first, only for persistent classes and only when the
			// setting is enabled.
			if (!t.IsValueType && IsPersistenceCapable(t) && enableSpecialProperties)
			{
				arr.Add(new SelfPropertyDescriptor(t));
				arr.Add(new StatePropertyDescriptor(t, DesignMode));
			}
			if (DesignMode)
			{
				foreach (PropertyInfo pi in props)
				{
					// Struct properties whose type is persistent are not exposed themselves; their
					// members are added recursively with the parent chain extended, flattening
					// into names like "Address:Street".
					if (pi.PropertyType.IsValueType && IsPersistenceCapable(pi.PropertyType))
					{
						PropertyInfo[] newParents;
						if (null == parents)
						{
							newParents = new PropertyInfo[]{pi};
						}
						else
						{
							// A new array is built rather than extending parents in place because
							// sibling properties share the same parents array.
							newParents = new PropertyInfo[parents.Length+1];
							parents.CopyTo(newParents, 0);
							newParents[parents.Length] = pi;
						}
						arr.AddRange(GetPropertyDescriptors(pi.PropertyType, newParents, DesignMode, txnAllowsModification));
					}
					else
					{
						arr.Add(new DesignTimePropertyDescriptor(pi, parents, null));
					}
				}
			}
			else
			{
				foreach (PropertyInfo pi in props)
				{
					if (pi.PropertyType.IsValueType && IsPersistenceCapable(pi.PropertyType))
					{
						PropertyInfo[] newParents;
						if (null == parents)
						{
							newParents = new PropertyInfo[]{pi};
						}
						else
						{
							newParents = new PropertyInfo[parents.Length+1];
							parents.CopyTo(newParents, 0);
							newParents[parents.Length] = pi;
						}
						arr.AddRange(GetPropertyDescriptors(pi.PropertyType, newParents, DesignMode, txnAllowsModification));
					}
					else
					{
						arr.Add(new PersistentPropertyDescriptor(t.FullName, pi.Name, pi, IsReference(pi.PropertyType), txnAllowsModification, parents, null));
					}
				}
			}

			return arr;
		}

		internal static bool IsReference(Type t)
		{
			// Value types, string and anything implementing IEnumerable are not references, so a
			// Customer class gives true and List<Order> gives false.
			if (t.IsValueType || t == typeof(string))
				return false;
			if (t.GetInterface(typeof(IEnumerable).FullName) != null || t == typeof(IEnumerable))
				return false;
			return !((t.GetInterface(typeof(ICollection).FullName) != null) || (t == typeof(ICollection)));
		}
	}

	/// <summary>
	/// Pair of an enumerator with a pushback method.
	/// </summary>
	internal sealed class PushBackEnumerator : IEnumerator
	{
		/// <summary>
		/// Consumes the source's first element in the constructor and replays it on the first
		/// MoveNext, so a caller can inspect it before enumeration starts.
		/// </summary>
		private IEnumerator source;
		private int pos;
		private bool holdsFirst;
		private object first;

		internal PushBackEnumerator(IEnumerator src)
			: base()
		{
			if (null != src)
			{
				this.source = src;
				holdsFirst = src.MoveNext();
				if (holdsFirst)
					first = src.Current;
			}
			// -1 is before the first MoveNext; 0 is the buffered first element; later positions
			// read straight from the source.
			pos = -1;
		}

		public bool MoveNext()
		{
			pos++;
			if (pos == 0)
				return this.holdsFirst;
			return this.source.MoveNext();
		}

		public object Current
		{
			get
			{
				if (pos == 0)
					return this.first;

				return this.source.Current;
			}
		}

		public void Reset()
		{
			// The source cannot be rewound, so Reset is allowed only while positioned on the
			// buffered first element.
			if (pos != 0)
				throw new InvalidOperationException();
			pos = -1;
		}
	}

	/// <summary>
	/// Container for returning result set in cross application Domain communication.
	/// </summary>
	[Serializable]
	public class ResultContainer
	{
		/// <summary>
		/// Serializable, so these fields travel with the delegate's target when it is invoked in
		/// another AppDomain.
		/// </summary>
		internal ArrayList result;
		internal string className;
		internal string methodName;

		/// <summary>
		/// send result back to original appDomain.
		/// </summary>
		public void HandBack()
		{
			// Resolves the class by name and invokes its static method that takes one object
			// parameter, passing the result list; nothing happens when the class is not found.
			Reflect.Class c = ClassHelper.forName(className);
			if (c == null)
				return;
			MethodInfo m = c.ToType().GetMethod(this.methodName, new Type[] { typeof(object) });
			m.Invoke(null, new object[] { this.result });
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ResultContainer()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="result">Resulting data stored in an ArrayList.</param>
		/// <param name="clsname">Name of class of a hand back functioin taken from <code>result.GetType().Name</code>.</param>
		/// <param name="methodname">Name of a hand back function.</param>
		public ResultContainer(ArrayList result, string clsname, string methodname)
 		{
			this.result = result;
			this.className = clsname;
			this.methodName = methodname;
		}

		/// <summary>
		/// Creates a delegate for communicating the result in another appDomain.
		/// </summary>
		/// <returns>The hand back delegate.</returns>
		public CrossAppDomainDelegate GetDelegate()
		{
			// Wraps HandBack so the container can be run through a cross-AppDomain callback.
			return new CrossAppDomainDelegate(this.HandBack);
		}

	}

	/// <summary>
	/// Exposes "this" of a type so that combo boxes may display themselves
	/// </summary>
	internal sealed class SelfPropertyDescriptor : PropertyDescriptor, IExtendedPropertyDescriptor
	{
		/// <summary>
		/// The TypeConverterImpl attribute lets bound controls such as combo boxes display the
		/// object through this "this" column.
		/// </summary>
		static private Attribute[] attrs = new Attribute[]
		{
			new DescriptionAttribute("Database identity"), 
			new DisplayNameAttribute("Object"), 
			new TypeConverterAttribute(typeof(TypeConverterImpl)),
			new DesignTimeVisibleAttribute(true),
			DesignerSerializationVisibilityAttribute.Hidden
		};

		private Type theType;

		/// <summary>
		/// Value types are rejected because the column returns the component instance itself, typed
		/// as the class.
		/// </summary>
		internal SelfPropertyDescriptor(Type t) : base("this", attrs)
		{
			if (null == t)
				throw new ArgumentNullException();
			if (t.IsValueType)
				throw new ArgumentException("ValueType");
			this.theType = t;
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
			throw new InvalidOperationException();
		}



		/// <summary>
		/// Unwraps an EditableObjectWrapper and then a DontBindThis, so the column always yields
		/// the underlying instance.
		/// </summary>
		public override object GetValue(object component)
		{
			EditableObjectWrapper eo = component as EditableObjectWrapper;
			if (eo != null)
				component = eo.Value;
			DontBindThis d = component as DontBindThis;
			if (d != null)
				return d.Instance;
			return component;
		}

		public override void SetValue(object component, object value)
		{
			throw new InvalidOperationException();
		}

		public override Type PropertyType
		{
			get
			{
				return this.theType;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return this.theType;
			}
		}

		public bool IsICollection
		{
			get
			{
				return false;
			}
		}

		public bool IsIDictionary
		{
			get
			{
				return false;
			}
		}

		public Type KeyType
		{
			get
			{
				return null;
			}
		}

		public Type ValueType
		{
			get
			{
				return null;
			}
		}

		public bool IsPrimitiveCollection
		{
			get
			{
				return false;
			}
		}

		public Type RealPropertyType
		{
			get
			{
				return this.theType;
			}
		}

		public override bool IsBrowsable
		{
			get
			{
				return true;
			}
		}

		public override bool IsLocalizable
		{
			get
			{
				return true;
			}
		}

		public override string ToString()
		{
			return "MySelf-" + base.ToString();
		}

		public override bool SupportsChangeEvents
		{
			get
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Exposes the state of a object.
	/// </summary>
	internal sealed class StatePropertyDescriptor : PropertyDescriptor, IExtendedPropertyDescriptor
	{
		/// <summary>
		/// Describes a read-only, char-typed "is" column holding a one-character lifecycle mark.
		/// </summary>
		static private Attribute[] attrs = new Attribute[]
		{
			new DescriptionAttribute("State of the object"), 
			new DisplayNameAttribute("State"), 
			new DesignTimeVisibleAttribute(true),
			DesignerSerializationVisibilityAttribute.Hidden
		};

		private Type theType;
		private bool designTime;

		internal StatePropertyDescriptor(Type t, bool design) : base("is", attrs)
		{
			if (null == t)
				throw new ArgumentNullException();
			if (t.IsValueType)
				throw new ArgumentException("ValueType");
			// The column type is always char; the passed type is only validated.
			theType = typeof(char);
			designTime = design;
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
			throw new InvalidOperationException();
		}

		public override object GetValue(object component)
		{
			EditableObjectWrapper eo = component as EditableObjectWrapper;
			if (eo != null)
				component = eo.Value;

			DontBindThis d = component as DontBindThis;
			if (d != null)
				component = d.Instance;

			// Design time always shows '#'. Otherwise checks run in order new '+', dirty '*',
			// removed '-', hollow '~', else ' ', so an object that is both new and dirty shows
			// '+'. '?' means the object has no context.
			if (designTime)
				return '#';
			IObjectContext oc = component != null ? Database.GetContext(component) : null;
			if (null != oc)
			{	
				if (oc.IsNew(component))
					return '+';
				if (oc.IsDirty(component))
					return '*';
				if (oc.IsRemoved(component))
					return '-';
				if (oc.IsHollow(component))
					return '~';
				return ' ';
			}
			return '?';
		}

		public override void SetValue(object component, object value)
		{
			throw new InvalidOperationException();
		}

		public override Type PropertyType
		{
			get
			{
				return this.theType;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return this.theType;
			}
		}

		public bool IsICollection
		{
			get
			{
				return false;
			}
		}

		public bool IsIDictionary
		{
			get
			{
				return false;
			}
		}

		public Type KeyType
		{
			get
			{
				return null;
			}
		}

		public Type ValueType
		{
			get
			{
				return null;
			}
		}

		public bool IsPrimitiveCollection
		{
			get
			{
				return false;
			}
		}

		public Type RealPropertyType
		{
			get
			{
				return this.theType;
			}
		}

		public override bool IsBrowsable
		{
			get
			{
				return true;
			}
		}

		public override bool IsLocalizable
		{
			get
			{
				return true;
			}
		}

		public override string ToString()
		{
			return "MyState-" + base.ToString();
		}

		public override bool SupportsChangeEvents
		{
			get
			{
				return false;
			}
		}
	}
}
