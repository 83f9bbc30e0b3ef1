/*
 * Adapts a property of a persistent class for data binding, reading and writing through the
 * matching TypeDescriptor descriptor. Collections, dictionaries and references are handed out in
 * wrappers that carry the transaction's IModifiable, and a null value reads as DBNull.Value. A
 * property of an embedded value type is reached through a chain of parent PropertyInfos. GetValue
 * walks down that chain, and SetValue walks down it and then writes back up. Item, key and value
 * types come from an ItemTypeAttribute on the property or its backing field, and default to
 * object.
 */
namespace OpenAccess.RT{
using System.Reflection;using System.ComponentModel;using System;
using System.Text;
using OpenAccess.SPI.dataobjects;
using System.Collections;
using OpenAccess.Reflect;
internal  class PersistentPropertyDescriptor: PropertyDescriptor ,  IExtendedPropertyDescriptor {
		public bool IsWrappedReference{
			get{
				return wrappedReference;
			}
		}


		internal const string SEP=":";


		private string declaringName;
		private string name;
		private PropertyInfo pi;
		private PropertyInfo[] parents;
		private PropertyDescriptor origPD;
		private bool wrappedReference;
		private IModifiable txnAllowsModification;

		private bool isDictionary;
		private Type propertyType;
		private Type realPropertyType;


		private bool isNullable;
		private bool generateWrapper;

		/// <summary>
		/// Builds the bound name: parents Address and name City give "Address:City", and without
		/// parents the name is unchanged.
		/// </summary>
		private static string GetName(string name,PropertyInfo[] parents){
			if(parents==null){
				return name;
			}else{
				StringBuilder sb=new StringBuilder(200);
			    foreach(PropertyInfo pi in parents){
				    sb.Append(pi.Name);
				    sb.Append(SEP);
			    }
				sb.Append(name);
				return sb.ToString();
			}
		}


		private static bool IsPersistenceCapable(Type t){
			return typeof(PersistenceCapable).IsAssignableFrom(t);
		}



		/// <summary>
		/// generateWrapper is set for a wrapped reference or a persistence-capable declared type,
		/// and only the property's own attributes are copied.
		/// </summary>
		private void CopyAttributes_CalcWrapper(PropertyInfo pi,Type t,bool isReallyRef){
			bool v=isReallyRef | IsPersistenceCapable(t);
			object[] attrs=pi.GetCustomAttributes(false);
			this.generateWrapper=v;
			Attribute[] a=new Attribute[attrs.Length];
			for(int i=0;i<attrs.Length;i++){
				a[i]=(Attribute) attrs[i];
			}
           AttributeArray=a;
		}

		internal PersistentPropertyDescriptor(string declName,string name,PropertyInfo pi,bool wrappedReference,IModifiable txnAllows,PropertyInfo[] parents, Type propertyTypeOverride)  :base(GetName(name,parents),null){
			this.declaringName=declName;

			this.name=name;
			this.pi=pi;
			// origPD has to be found, because the type checks, getters and setters below all go
			// through it.
			this.origPD=FindPD(pi);
			this.wrappedReference=wrappedReference;
			CopyAttributes_CalcWrapper(pi,origPD.PropertyType,wrappedReference);
			this.txnAllowsModification=txnAllows;
			this.parents=parents;

			isDictionary=DerivesFrom(origPD.PropertyType,typeof(IDictionary));
			propertyType=(Type)origPD.PropertyType;

			if(propertyTypeOverride!=null){
				propertyType=propertyTypeOverride;
			}

			// Since generateWrapper is true whenever wrappedReference is, every type other than a
			// string or a non-persistent value type is exposed as IList.
			if(!IsPrimitive(propertyType)){
				if(!wrappedReference || this.generateWrapper){
					propertyType=typeof(IList);
				}
		     }

			// RealPropertyType is what GetItemProperties expands next: the referenced type itself,
			// or the collection's item type.
			if(wrappedReference){
				this.realPropertyType=(propertyTypeOverride!=null) ? propertyTypeOverride : (Type)origPD.PropertyType;
			}else{
				this.realPropertyType=ItemType;
			}
		}

		private static PropertyDescriptor FindPD(PropertyInfo pi){
			string name=pi.Name;
			foreach(PropertyDescriptor pd in TypeDescriptor.GetProperties(pi.DeclaringType)){
				if(name.Equals(pd.Name)){
					return pd;
				}
			}
			return null;
		}



		public override bool IsReadOnly{
			get{
				return !txnAllowsModification.Modifiable || origPD.IsReadOnly;
			}
		}

		public override bool CanResetValue(object component) {
 			return origPD.CanResetValue(component);
		}



		public override bool ShouldSerializeValue(object component) {
			return origPD.ShouldSerializeValue(component);
		}

		public override void ResetValue(object component) {
			origPD.ResetValue(component);
		}


		public override object GetValue(object component) {
			try{
				EditableObjectWrapper eow=component as EditableObjectWrapper;
				if(eow!=null){
					component=eow.Value;
				}

				// Walks from the outer object down through each embedded value to the one that
				// declares this property.
				if(parents!=null){
					for(int i=0;i<parents.Length;i++){
						component=parents[i].GetValue(component,null);
					}

				}

				// Dictionaries, lists and other collections are wrapped with their key, value or
				// item types, while plain values pass through.
				if(!wrappedReference){
					if(this.IsIDictionary){
						IDictionary idict=(IDictionary) origPD.GetValue(component);
						if(idict!=null){
							return  new Wrapper4IDictionary(idict,this.KeyType,this.ValueType,txnAllowsModification);
						}else{
							return DBNull.Value;
						}
					}else{
						if(this.IsIList){
							IList ilist=(IList) origPD.GetValue(component);
							if(ilist!=null){
								Type itemType=this.ItemType;
								return  new Wrapper4IList(ilist,itemType,IsPrimitive(itemType),txnAllowsModification);
							}else{
								return DBNull.Value;
							}
						}else{
							if(this.IsGenericIList){
								return DBNull.Value;
							}else{
								if(this.IsICollection){
									ICollection collection=(ICollection) origPD.GetValue(component);
									if(collection!=null){
										return  new Wrapper4ICollection(collection,IsPrimitive(this.ItemType),txnAllowsModification);
									}else{
										return DBNull.Value;
									}
								}else{
									object retval=origPD.GetValue(component);
									if(retval!=null){
										return retval;
									}else{
										return DBNull.Value;
									}
								}
							}
						}
					}
				}else{
					// A reference is wrapped together with its owner and PropertyInfo instead of
					// being read here.
					if(generateWrapper){
						return new Wrapper4Reference(component,pi,txnAllowsModification);
					}else{
  					    object retval=origPD.GetValue(component);
						if(retval!=null){
							return retval;
						}else{
							return DBNull.Value;
						}
					}
				}
			}
			catch(TargetException){
				return DBNull.Value;
			}
			catch(TargetInvocationException t){
				// Only invocation failures caused by a TargetException are swallowed, and any
				// other getter exception propagates.
				if(t.InnerException is TargetException){
					return DBNull.Value;
				}else{
					throw;
				}
			}
		}


		public override void SetValue(object component, object value) {
			EditableObjectWrapper eow=component as EditableObjectWrapper;
			if(eow!=null){
				eow.Trace("SetValue");
				component=eow.Value;
			}
			// Embedded parents are value types, so each fetched parent is a boxed copy. That copy
			// must be written back into its container, bottom up, or the change is lost. With
			// parents [Address], components are [order, address]: City is set on the address copy,
			// then Address is set on order.
			if(parents != null) {
				//at first, get all parents for this property
				object[] components=new object[parents.Length+1];
				components[0]=component;
				for(int i=0;i<parents.Length;i++) {
					components[i+1]=parents[i].GetValue(components[i],null);
				}
				//now, set the property of the last parent
				origPD.SetValue(components[parents.Length],value);
				// now propagate the chagnes to the parents from the bottom up (recursion)
				for(int i=parents.Length-1; i>=0; i--) {
					parents[i].SetValue(components[i], components[i+1],null);
				}
			} else {
				// DBNull.Value given for a string property is stored as null.
				if(value==DBNull.Value && propertyType==typeof(string)){
					value=null;
				}
				try {
					try {
						object currentValue=origPD.GetValue(component);

						// An unchanged value returns without calling the setter. References
						// compare by identity only, and other non-list values also by Equals.
						if(wrappedReference){
							if(currentValue==value) {
								return;
							}
						}else{
							//is double it happens that the runtime has to create new lists (that is when the rt sets the first element of a list)-> check should not apply to collections
							if(propertyType!=typeof(IList)){
								if(currentValue==value || ( (currentValue!=null) && (value!=null) && currentValue.Equals(value) )) {
									return;
								}
							}
						}
						origPD.SetValue(component, value);
						if(eow!=null){
							eow.ResetError();
						}
					} catch(TargetInvocationException tie) {
						// The setter's own exception is rethrown in place of the reflection
						// wrapper.
						throw tie.InnerException;
					}
				} catch(Exception ex) {
					// A failure is recorded on the edit wrapper under this property's name before
					// it propagates, and a successful set clears it with ResetError.
					if(eow!=null){
						eow.SetError(ex,Name);
					}
					throw;
				}
			}
		}


		public override Type PropertyType{
			get{
				return propertyType;
			}
		}

		public Type RealPropertyType {
			get {
				return realPropertyType;
			}
		}


		/// <summary>
		/// True only for a non-dictionary collection whose item type counts as primitive.
		/// </summary>
		public bool IsPrimitiveCollection{

			get{
				if(!IsICollection || IsIDictionary){
					return false;
				}else{
					Type itemType=this.ItemType;
					return IsPrimitive(itemType);
				}
			}
		}


		/// <summary>
		/// Comes from ItemTypeAttribute, or is object when none is found; ValueType and ItemType
		/// follow the same rule.
		/// </summary>
		public Type KeyType{
			get{
				ItemTypeAttribute ita=GetItemTypeAttribute();
				if(ita!=null){
					return ita.KeyType;
				}else{
					return typeof(object);
				}
			}
		}

		public Type ValueType{
			get{
				ItemTypeAttribute ita=GetItemTypeAttribute();
				if(ita!=null){
					return ita.ValueType;
				}else{
					return typeof(object);
				}
 			}
		}

		private Type ItemType{
			get{
				ItemTypeAttribute ita=GetItemTypeAttribute();
				if(ita!=null){
					return ita.ItemType;
				}else{
					return typeof(object);
				}
			}
		}



		private static bool DerivesFrom(Type subOrEqual,Type interfaceOrBase){
			return interfaceOrBase.IsAssignableFrom(subOrEqual);
		}



		/// <summary>
		/// The property's own ItemTypeAttribute is used only when exactly one is found, inherited
		/// ones included; otherwise the backing field decides. For property Items it tries the
		/// field "items", then "_items" case-insensitively, and takes the field's first attribute.
		/// Null means none was found.
		/// </summary>
		private ItemTypeAttribute GetItemTypeAttribute(){
			object[] attrs=pi.GetCustomAttributes(typeof(ItemTypeAttribute),true);
			if(attrs.Length==1){
				return (ItemTypeAttribute) attrs[0];
			}else{
				object[] attrs2=null;

				Type declaringType=pi.DeclaringType;
 				string name=pi.Name;
				string orig=name.ToLower(System.Globalization.CultureInfo.InvariantCulture);
				name=orig.Substring(0,1)+name.Substring(1,name.Length-1);
				FieldInfo fi=declaringType.GetField(name,BindingFlags.Public|BindingFlags.NonPublic | BindingFlags.Instance);
				if(fi!=null){
					attrs2=fi.GetCustomAttributes(typeof(ItemTypeAttribute),false);
				}else{
					fi=declaringType.GetField("_"+name,BindingFlags.Public|BindingFlags.NonPublic | BindingFlags.Instance|BindingFlags.IgnoreCase);
					if(fi!=null){
						attrs2=fi.GetCustomAttributes(typeof(ItemTypeAttribute),false);
					}
				}

				if((attrs2==null) || (attrs2.Length==0)){
					//default attribute
					return null;
				}else{
					return (ItemTypeAttribute) attrs2[0];
				}
			}
		}

		/// <summary>
		/// Strings and value types count as primitive, except value types that implement
		/// PersistenceCapable.
		/// </summary>
		private bool IsPrimitive(Type t){
			return t==typeof(string) || (t.IsValueType && !DerivesFrom(t,typeof(PersistenceCapable)) );
		}

		/// <summary>
		/// Collection checks use the declared type, not any override given to the constructor.
		/// </summary>
		public bool IsICollection{
			get{
				return DerivesFrom(origPD.PropertyType,typeof(ICollection));
			}
		}
		private bool IsIList{
			get{
				return DerivesFrom(origPD.PropertyType,typeof(IList));
			}
		}
		private bool IsGenericIList{
			get{
				return false;
			}
		}


		public bool IsIDictionary{
			get{
				return isDictionary;
			}
		}

		public override Type ComponentType{
			get{
				return origPD.ComponentType;
			}
		}
}
}
