/*
 * Supplies the single "value" column for a collection of primitive items. Outside design mode,
 * GetValue unwraps a PrimitiveHolder and SetValue writes into one. Any other component is returned
 * unchanged on read and ignored on write. Editing is allowed only while the IModifiable reports
 * Modifiable.
 */
namespace OpenAccess.RT{
using System.Reflection;using System.ComponentModel;using System;
using OpenAccess.Reflect;
using OpenAccess.Util;
internal class PrimitivePropertyDescriptor:PropertyDescriptor{
		private Type propertyType;
		private bool designMode;
		private IModifiable txnAllowsModification;

		internal PrimitivePropertyDescriptor(Type pType,bool designMode,IModifiable m):base("value",null){
			propertyType=pType;
			this.designMode=designMode;
			this.txnAllowsModification=m;
		}

		public override bool IsReadOnly{
			get{
				return !txnAllowsModification.Modifiable;
			}
		}


		public override bool CanResetValue(object component) {
 			return false;
		}


	 
		public override bool ShouldSerializeValue(object component) {
			return false;
		}

		public override void ResetValue(object component) {}


		public override object GetValue(object component) {
			// In design mode the component is returned as it is, even when it is a
			// PrimitiveHolder.
			if(designMode){
				return component;
			}else{
 				if(component is PrimitiveHolder){
					return ((PrimitiveHolder) component).Value;
				}else{
					return component;
				}
			}
		}


		public override void SetValue(object component, object value) {
 			if(component is PrimitiveHolder){
				((PrimitiveHolder) component).Value=value;
			}
		}
 
		public override Type PropertyType{
			get{
				return propertyType;
			}
		}

		public override Type ComponentType{
			get{
				return null;
			}
		}
}
}
