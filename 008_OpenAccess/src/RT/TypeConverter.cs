/*
 * Supplies a TypeConverter that passes persistence-capable objects through conversions unchanged,
 * plus a serializable description of a type and its properties. TypeConverterImpl accepts any
 * PersistenceCapable source or target, and object as a target. It returns such values as they are,
 * unwraps a Wrapper4Reference when the target is object, and otherwise defers to the base
 * TypeConverter. Its other overrides only forward to the base class and trace the result.
 * TypeDescription records a type name, three shape flags and a growing list of PropertyDescription
 * entries built from Type full names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design;
using OpenAccess.SPI.dataobjects;
using System.Xml.Serialization;
using System.Xml.Schema;
using OpenAccess.Config;
using OpenAccess.Util;

namespace OpenAccess.RT
{
	/// <summary>
	/// TypeConverterImpl is the .NET TypeConverter implementation for the VOA backend. 
	/// It is used to get type and instance descriptions needed to implement SOAP encoding
	/// in .NET.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public sealed class TypeConverterImpl : TypeConverter
	{
	
		/// <summary>
		/// Constant false, so Trace writes nothing; setting it to true sends each conversion
		/// decision to Debug output under the OpenAccess category.
		/// </summary>
		private static readonly bool trace = false;
		/// <summary>
		/// Cached Type used by every IsAssignableFrom check below; any type assignable to
		/// PersistenceCapable counts as a match.
		/// </summary>
		private static readonly Type PC = typeof(PersistenceCapable);
		private void Trace(string s)
		{
			if (trace)
			{
				Debug.WriteLine(s + " (TypeConverter)","OpenAccess");
			}
		}

		/// <summary>
		/// Constructs a new TypeConverterImpl instance.
		/// </summary>
		public TypeConverterImpl ()
		{
	
		}
	
		/// <see cref="TypeConverter.CanConvertFrom"/>
		public override bool CanConvertFrom(
			ITypeDescriptorContext context,
			Type sourceType)
		{
			bool result = base.CanConvertFrom(context,sourceType);
			// A true base answer is kept, and persistence-capable sources are accepted on top of
			// whatever the base converter supports.
			if (!result && (PC.IsAssignableFrom(sourceType)))
			{
				result = true;
			}
			Trace("CanConvertFrom "+sourceType.FullName+" -> "+result);
			return result;
		}

		/// <see cref="TypeConverter.CanConvertTo"/>
		public override bool CanConvertTo(
			ITypeDescriptorContext context,
			Type destinationType)
		{
			bool result = base.CanConvertTo(context,destinationType);
			if (!result)
			{
				// Target object is accepted because ConvertTo handles it by returning either the
				// value itself or the item inside a Wrapper4Reference.
				if (destinationType == typeof (object) || (PC.IsAssignableFrom(destinationType)))
				{
					result = true;
				}
			}
			Trace("CanConvertTo "+destinationType.FullName+" -> "+result);
			return result;
		}

		/// <see cref="TypeConverter.ConvertFrom"/>
		public override object ConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value)
		{

			object result = null;
			// A null value yields null without reaching the base converter or tracing.
			if (value != null)
			{
				if (PC.IsAssignableFrom(value.GetType()))
				{
					// Persistence-capable values are returned as the same instance, with no copy
					// or lookup.
					result = value;
				}
				else
				{
					result = base.ConvertFrom(context,culture,value);
				}
				Trace("ConvertFrom "+value.GetType().FullName+" -> "+result.GetType().FullName);
			}
			return result;
		}

		/// <see cref="TypeConverter.ConvertTo"/>
		public override object ConvertTo(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value,
			Type destinationType)
		{
			object result = value;
			if (value != null)
			{
				// This is checked before the PersistenceCapable test, so a persistence-capable
				// value converted to object takes this branch; both branches return it unchanged.
				if (destinationType == typeof(object))
				{
					if (value is Wrapper4Reference)
					{
						// A Wrapper4Reference is replaced by what its indexer returns at position
						// 0, so a caller asking for object gets the referenced item instead of the
						// wrapper.
						result = (value as Wrapper4Reference)[0];
					}
					else
					{
						result = value;
					}
						
				}
				else if (PC.IsAssignableFrom(value.GetType()))
				{
					result = value;
				}
				else
				{			
					result = base.ConvertTo(context,culture,value,destinationType);
				}
				Trace("ConvertTo "+value.GetType().FullName+" -> "+(result != null ? result.GetType().FullName : "null"));
				
			}
			return result;
		}

		/// <see cref="TypeConverter.CreateInstance"/>
		public override object CreateInstance(
			ITypeDescriptorContext context,
			IDictionary propertyValues)
		{
			// No custom creation happens here; the base result is traced and returned as is.
			object result = base.CreateInstance(context,propertyValues);
			if (result != null)
			{
				Trace("CreateInstance -> "+result.GetType().FullName);
			}
			else
			{
				Trace("CreateInstance -> null");
			}
			return result;
		}

		/// <see cref="TypeConverter.GetCreateInstanceSupported"/>
		public override bool GetCreateInstanceSupported(
			ITypeDescriptorContext context)
		{
			bool result = base.GetCreateInstanceSupported(context);
			Trace("GetCreateInstanceSupported -> "+result);
			return result;
		}

		/// <see cref="TypeConverter.GetProperties"/>
		public override PropertyDescriptorCollection GetProperties (
			ITypeDescriptorContext context,
			object value,
			Attribute[] attributes)
		{
			PropertyDescriptorCollection result = base.GetProperties(context,value,attributes);
			if (value != null)
			{
				Trace("GetProperties "+value.GetType().FullName);
			}
			else
			{
				Trace("GetProperties null");
			}

			return result;
		}

		/// <see cref="TypeConverter.GetPropertiesSupported"/>
		public override bool GetPropertiesSupported (
			ITypeDescriptorContext context)
		{
			bool result = base.GetPropertiesSupported(context);
			Trace("GetPropertiesSupported "+result);
			return result;
		}

		/// <see cref="TypeConverter.IsValid"/>
		public override bool IsValid(
			ITypeDescriptorContext context,
			object value)
		{
			bool result = base.IsValid(context,value);
			if (value != null)
			{
				Trace("IsValid "+value.GetType().FullName+" -> "+result);
			}
			else
			{
				Trace("IsValid null -> "+result);
			}
			return result;
		}
	}

	/// <summary>
	/// Serializable record of a type's name, whether it is a value type, ICollection or
	/// IDictionary, and its properties; the constructor sets everything except the property list,
	/// which AddProperty grows.
	/// </summary>
	[Serializable]
	public class TypeDescription
	{
		private string name;
		private bool isValueType;
		private bool isICollection;
		private bool isIDictionary;
		private ArrayList properties = new ArrayList();

		public TypeDescription (
			string name,
			bool isValueType,
			bool isICollection,
			bool isIDictionary)
		{
			this.name = name;
			this.isValueType = isValueType;
			this.isICollection = isICollection;
			this.isIDictionary = isIDictionary;
		}

		public void AddProperty(
			string name,
			Type type,
			Type itemType,
			Type keyType,
			Type valueType,
			bool isReadOnly)
		{
			// Every Type argument must be non-null because its FullName is read; the
			// PropertyDescription keeps only these full-name strings.
			properties.Add(new PropertyDescription(name,type.FullName,itemType.FullName, keyType.FullName, valueType.FullName,isReadOnly));
		}

		public void AddProperty(
			string name,
			Type type,
			bool isReadOnly)
		{
			// With no element types given, item, key and value types are all recorded as
			// System.Object.
			AddProperty(name,type,typeof (object),typeof(object), typeof(object),isReadOnly);
		}

		public string Name
		{
			get
			{
				return name;
			}
		}
		/// <summary>
		/// Returns the live list, so entries added through this reference also appear in the
		/// description.
		/// </summary>
		public ArrayList Properties
		{
			get
			{
				return properties;
			}
		}
		public bool IsValueType
		{
			get
			{
				return isValueType;
			}
		}
		public bool IsICollection
		{
			get
			{
				return isICollection;
			}
		}
		public bool IsIDictionary
		{
			get
			{
				return isIDictionary;
			}
		}
	}
}
