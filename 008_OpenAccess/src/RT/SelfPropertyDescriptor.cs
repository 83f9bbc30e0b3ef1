/*
 * Read-only property named "this" whose value is the bound object itself, typed as the reference
 * type given to the constructor. GetValue unwraps an EditableObjectWrapper and then a
 * DontBindThis, in that order. Setting or resetting throws InvalidOperationException. The extended
 * members describe a plain, non-collection property whose real type is that class.
 */
namespace OpenAccess.RT{
using System.Reflection;using System.ComponentModel;using System;
using OpenAccess.Reflect;
using OpenAccess.SPI.dataobjects;
using OpenAccess.Util;
internal  sealed class SelfPropertyDescriptor:PropertyDescriptor,IExtendedPropertyDescriptor{
		/// <summary>
		/// Shared attributes: conversion through TypeConverterImpl, visibility at design time, and
		/// hiding from designer serialization.
		/// </summary>
		private static Attribute[] attrs=new Attribute[]{new TypeConverterAttribute(typeof(TypeConverterImpl)),
															new DesignTimeVisibleAttribute(true),
															DesignerSerializationVisibilityAttribute.Hidden};
		private Type theType;


		internal SelfPropertyDescriptor(Type t):base("this",attrs){
			if(t==null){
				throw new ArgumentNullException();
			}
			if(t.IsValueType){
				throw new ArgumentException("ValueType");
			}
			theType=t;
		}

		public override bool IsReadOnly{
			get{
				return true;
			}
		}


		public override bool CanResetValue(object component) {
 			return false;
		}



		public override bool ShouldSerializeValue(object component) {
			return false;
		}

		public override void ResetValue(object component) {throw new InvalidOperationException();}


		public override object GetValue(object component) {
			EditableObjectWrapper eow=component as EditableObjectWrapper;
			if(eow!=null){
				component=eow.Value;
			}
			if(component is DontBindThis) {
				component=((DontBindThis) component).Instance;
			}
			return component;
		}


		public override void SetValue(object component, object value) {throw new InvalidOperationException();}



		public override Type PropertyType{
			get{
				return theType;
			}
		}

		public override Type ComponentType{
			get{
				return theType;
			}
		}


		#region IExtendedPropertyDescriptor Members

		public bool IsICollection {
			get { return false; }
		}

		public bool IsIDictionary {
			get { return false; }
		}

		public Type KeyType {
			get { return null; }
		}

		public Type ValueType {
			get { return null; }
		}

		public bool IsPrimitiveCollection {
			get { return false; }
		}

		/// <summary>
		/// Lets GetItemProperties expand the properties of the class behind "this".
		/// </summary>
		public Type RealPropertyType {
			get { return theType; }
		}

		#endregion

		public override bool IsBrowsable {
			get { return true; }
		}

		public override bool IsLocalizable {
			get { return true; }
		}

		public override string ToString() {
			return "MySelf-"+base.ToString();
		}
}
}
