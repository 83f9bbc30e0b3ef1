using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace OpenAccess.Sdk.Addin.BackendConfiguration
{
	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

	/// <summary>The PropertySpecs of a PropertyBag.</summary>
	public class PropertySpecCollection : CollectionBase
	{
		public int Add(PropertySpec value)
		{
			// Duplicate names are not rejected. The name lookup below returns the first one.
			return List.Add(value);
		}

		public PropertySpec this[int index]
		{
			get { return (PropertySpec)List[index]; }
		}

		/// <summary>The spec of that name, or null.</summary>
		public PropertySpec this[string name]
		{
			get
			{
				// A linear, case-sensitive search.
				foreach (PropertySpec spec in List)
				{
					if (spec.Name == name)
						return spec;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// An object whose properties are described by PropertySpecs rather than declared, so that
	/// a PropertyGrid shows and edits them; their values are asked for and handed over through
	/// GetValue and SetValue.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		private string defaultProperty;
		private PropertySpecCollection properties = new PropertySpecCollection();

		public event PropertySpecEventHandler GetValue;
		public event PropertySpecEventHandler SetValue;

		public string DefaultProperty
		{
			get { return defaultProperty; }
			set { defaultProperty = value; }
		}

		public PropertySpecCollection Properties
		{
			get { return properties; }
		}

		protected virtual void OnGetValue(PropertySpecEventArgs e)
		{
			if (GetValue != null)
				GetValue(this, e);
		}

		protected virtual void OnSetValue(PropertySpecEventArgs e)
		{
			if (SetValue != null)
				SetValue(this, e);
		}

		/// <summary>Describes one PropertySpec to the property grid.</summary>
		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyBag bag;
			private PropertySpec item;

			public PropertySpecDescriptor(PropertySpec item, PropertyBag bag, string name, Attribute[] attrs)
				: base(name, attrs)
			{
				this.bag = bag;
				this.item = item;
			}

			public override Type ComponentType
			{
				// The component type is the spec's type, not the bag's.
				get { return item.GetType(); }
			}

			public override bool IsReadOnly
			{
				// A spec is read-only only when its own Attributes carry ReadOnlyAttribute.Yes.
				get { return Attributes.Matches(ReadOnlyAttribute.Yes); }
			}

			public override Type PropertyType
			{
				// Type.GetType finds a type by a plain name only in mscorlib or the calling
				// assembly. Other types need an assembly-qualified TypeName, or this is null.
				get { return Type.GetType(item.TypeName); }
			}

			public override bool CanResetValue(object component)
			{
				if (item.DefaultValue == null)
					return false;
				// A reset is offered only when a default exists and the current value differs from
				// it.
				return !GetValue(component).Equals(item.DefaultValue);
			}

			public override object GetValue(object component)
			{
				// The value starts as null and a GetValue handler fills it in. With no handler the
				// grid shows null.
				PropertySpecEventArgs e = new PropertySpecEventArgs(item, null);
				bag.OnGetValue(e);
				return e.Value;
			}

			public override void ResetValue(object component)
			{
				// Goes through SetValue, so the SetValue handler sees the default.
				SetValue(component, item.DefaultValue);
			}

			public override void SetValue(object component, object value)
			{
				PropertySpecEventArgs e = new PropertySpecEventArgs(item, value);
				bag.OnSetValue(e);
			}

			public override bool ShouldSerializeValue(object component)
			{
				object val = GetValue(component);
				// Both null counts as default. A null value against a non-null default is
				// serialized.
				if (item.DefaultValue == null && val == null)
					return false;
				return val == null || !val.Equals(item.DefaultValue);
			}
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			// An unset or unknown default name gives null. The descriptor is taken from
			// GetProperties so that it carries the same attributes.
			PropertySpec spec = defaultProperty == null ? null : properties[defaultProperty];
			return spec == null ? null : ((ICustomTypeDescriptor)this).GetProperties()[spec.Name];
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		/// <summary>One descriptor per spec, carrying the spec's category, texts, editor and converter.</summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList props = new ArrayList();
			// A fresh descriptor is built for each spec on every call, in collection order. The
			// spec's own Attributes are added last.
			foreach (PropertySpec property in properties)
			{
				ArrayList attrs = new ArrayList();
				if (property.Category != null)
					attrs.Add(new CategoryAttribute(property.Category));
				if (property.Description != null)
					attrs.Add(new DescriptionAttribute(property.Description));
				if (property.DisplayName != null)
					attrs.Add(new DisplayNameAttribute(property.DisplayName));
				if (property.EditorTypeName != null)
					attrs.Add(new EditorAttribute(property.EditorTypeName, typeof(UITypeEditor)));
				if (property.ConverterType != null)
					attrs.Add(new TypeConverterAttribute(property.ConverterType));
				if (property.Attributes != null)
					attrs.AddRange(property.Attributes);
				Attribute[] attrArray = (Attribute[])attrs.ToArray(typeof(Attribute));
				props.Add(new PropertySpecDescriptor(property, this, property.Name, attrArray));
			}
			PropertyDescriptor[] propArray = (PropertyDescriptor[])props.ToArray(typeof(PropertyDescriptor));
			return new PropertyDescriptorCollection(propArray);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// The bag owns every descriptor, so the component handed to them is the bag itself.
			return this;
		}
	}
}
