/*
 * Read-only property named "is" that shows an object's persistence state as one character.
 * GetValue unwraps an EditableObjectWrapper and a DontBindThis, then returns '#' in design mode or
 * asks the object's context, obtained via Database.GetContext. The type passed in is only
 * validated, and both PropertyType and ComponentType are char. Setting or resetting throws
 * InvalidOperationException.
 */
namespace OpenAccess.RT{
using System.Reflection;using System.ComponentModel;using System;
using OpenAccess.Reflect;
using OpenAccess.SPI.dataobjects;
using OpenAccess.Util;
internal  sealed class StatePropertyDescriptor:PropertyDescriptor,IExtendedPropertyDescriptor{
		/// <summary>
		/// Unlike the "this" descriptor, no type converter is attached.
		/// </summary>
		private static Attribute[] attrs=new Attribute[]{
															new DesignTimeVisibleAttribute(true),
															DesignerSerializationVisibilityAttribute.Hidden};
		private Type theType;
		private bool designTime;


		internal StatePropertyDescriptor(Type t,bool design):base("is",attrs){
			if(t==null){
				throw new ArgumentNullException();
			}
			if(t.IsValueType){
				throw new ArgumentException("ValueType");
			}
			// The given type is not stored, so RealPropertyType is char as well.
			theType=typeof(char);
			designTime=design;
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
			if(designTime){
 				return '#';
			}else{
				// A null component, or one with no context, yields '?'.
				IObjectContext ctx= component != null ? Database.GetContext(component) : null;
				if(ctx!=null){
					// The checks run in order and the first match wins: '+' for new, '*' for
					// dirty, '-' for removed, '~' for hollow, and ' ' otherwise, so a new object
					// that is also dirty shows '+'.
					if(ctx.IsNew(component)){
						return '+';
					}else if(ctx.IsDirty(component)){
						return '*';
					}else if(ctx.IsRemoved(component)){
						return '-';
					}else if(ctx.IsHollow(component)){
						return '~';
					}else{
						return ' ';
					}
				}else{
					return '?';
				}
			}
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
			return "MyState-"+base.ToString();
		}
}
}
