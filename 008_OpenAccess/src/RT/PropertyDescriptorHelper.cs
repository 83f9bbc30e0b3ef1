/*
 * Builds the PropertyDescriptorCollection that data binding uses, either for a root type or for
 * the list reached through a chain of list accessors. The last accessor decides the shape: a
 * primitive collection gets one value column, a dictionary gets Key and Value, and anything else
 * gets the properties of its real property type. Those properties are built once and cached in the
 * type-to-properties table. Members of persistent value types are flattened into their own
 * properties, and design mode uses design-time descriptors instead of persistent ones.
 */
using System.ComponentModel;
using System.Reflection;
using OpenAccess.Reflect;
using OpenAccess.Configuration;
using OpenAccess.LocalUtil;
using OpenAccess.SPI.dataobjects;
using System.Collections;

namespace OpenAccess.RT{
 

		public class PropertyDescriptorHelper{

 
			private System.Type _rootType;
			private Hashtable _type2Properties;
			private bool _designMode;

			/// <summary>
			/// Null arguments become typeof(object) and a new table, so the instance call never
			/// reaches the empty root case.
			/// </summary>
			public PropertyDescriptorHelper(System.Type rootType,Hashtable type2Properties,bool designMode){
				if(rootType==null){
					_rootType=typeof(object);
				}else{
					_rootType=rootType;
				}
				if(type2Properties==null){
					_type2Properties=new Hashtable();
				}else{
					_type2Properties=type2Properties;
				}
				_designMode=designMode;
			}


			public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors,IModifiable txnAllowsModification){
				// With no IModifiable given, the Modifiable.Never policy applies.
				if(txnAllowsModification==null){
					txnAllowsModification=Modifiable.Never;
				}
				return GetItemProperties(listAccessors,_rootType,_type2Properties,_designMode,txnAllowsModification);
			}

			public static PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors,System.Type rootType,Hashtable type2Properties,bool  DesignMode,IModifiable txnAllowsModification){
				if(listAccessors!=null && listAccessors.Length>0){
				
					PropertyDescriptor last=listAccessors[listAccessors.Length-1];
					// Every last accessor must implement IExtendedPropertyDescriptor, or the cast
					// throws.
					IExtendedPropertyDescriptor ipd=(IExtendedPropertyDescriptor) last;

					// With five or more accessors, if the last two share key, value and real
					// property type, the chain is taken as repeating itself and an empty
					// collection ends the expansion. An example is
					// Parent.Parent.Parent.Parent.Parent on a tree node.
					if(listAccessors.Length>4){
						PropertyDescriptor secondlast=listAccessors[listAccessors.Length-2];
						IExtendedPropertyDescriptor ipd2=(IExtendedPropertyDescriptor) secondlast;
						if(ipd.KeyType==ipd2.KeyType && ipd.RealPropertyType==ipd2.RealPropertyType && ipd.ValueType==ipd2.ValueType){
							return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
						}
					}

					if(ipd.IsPrimitiveCollection){
						PropertyDescriptor pd=new PrimitivePropertyDescriptor(ipd.RealPropertyType,DesignMode,txnAllowsModification);
						PropertyDescriptor[] pds=new PropertyDescriptor[1];
						pds[0]=pd;
						return new PropertyDescriptorCollection(pds);
					}else{
						if(ipd.IsIDictionary){
							return GetPropertyDescriptorsForIDictionary(ipd, DesignMode,txnAllowsModification);
						}else{
							// The cache key is the type alone, so a later call gets the collection
							// built with the first call's design mode and IModifiable.
							PropertyDescriptorCollection pdc=(PropertyDescriptorCollection) type2Properties[ipd.RealPropertyType];
							if(pdc==null){
								pdc=new PropertyDescriptorCollection((PropertyDescriptor[])GetPropertyDescriptors(ipd.RealPropertyType,DesignMode, txnAllowsModification ).ToArray(typeof(PropertyDescriptor)) );
								type2Properties[ipd.RealPropertyType]= pdc;
							}
						 
							return pdc;
						}
					}
				}else{
					//root case
					if(rootType==null){
						PropertyDescriptor[] pds=new PropertyDescriptor[0];
						return new PropertyDescriptorCollection(pds);
					}else{
						PropertyDescriptorCollection pdc=(PropertyDescriptorCollection)type2Properties[rootType];
						if(pdc==null){
							pdc=new PropertyDescriptorCollection((PropertyDescriptor[])GetPropertyDescriptors(rootType,DesignMode, txnAllowsModification ).ToArray(typeof(PropertyDescriptor)) );
							type2Properties[rootType]= pdc;
						}
						return pdc;
					}
				}
			}


			/// <summary>
			/// Joins accessor names with dots, so Orders and Items give "Orders.Items"; the
			/// trailing dot is removed, and null or empty input gives an empty string.
			/// </summary>
			internal static  string GetListName(PropertyDescriptor[] listAccessors) {
				if(listAccessors==null || listAccessors.Length==0){
					return "";
				}else{
					System.Text.StringBuilder sb=new System.Text.StringBuilder();
					foreach(PropertyDescriptor pd in listAccessors){
						sb.Append(pd.Name);
						sb.Append(".");
					}
					sb.Length=sb.Length-1;
					return sb.ToString();
				}
			}

			/// <summary>
			/// Key and Value map to the properties of Wrapper4IDictionary.KeyValuePair, typed by
			/// the dictionary's declared key and value types so that nested binding can expand
			/// them.
			/// </summary>
			private static PropertyDescriptorCollection GetPropertyDescriptorsForIDictionary(IExtendedPropertyDescriptor pd,bool DesignMode,IModifiable txnAllowsModification){
				PropertyDescriptor[] props=new PropertyDescriptor[2];
				if(DesignMode){
					props[0]=new DesignTimePropertyDescriptor(typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Key"),null,null);
					props[1]=new DesignTimePropertyDescriptor(typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Value"),null,null);
				}else{
					PropertyInfo propertyInfo=typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Key");
					props[0] = new PersistentPropertyDescriptor(null,"Key",propertyInfo,IsReference(pd.KeyType),txnAllowsModification,null, pd.KeyType);
					propertyInfo=typeof(Wrapper4IDictionary.KeyValuePair).GetProperty("Value");
					props[1] = new PersistentPropertyDescriptor(null,"Value",propertyInfo,IsReference(pd.ValueType),txnAllowsModification,null, pd.ValueType);
				}
				return new PropertyDescriptorCollection(props);
			}

		 

			private static System.Collections.ArrayList GetPropertyDescriptors(System.Type t,bool DesignMode,IModifiable txnAllowsModification){
				return GetPropertyDescriptors(t,null,DesignMode,txnAllowsModification);
			}

			/// <summary>
			/// Unlike the check in PersistentPropertyDescriptor, this looks for PersistentAttribute
			/// declared on the type itself, not an inherited one.
			/// </summary>
			private static bool IsPersistenceCapable(System.Type t){
				return (t.GetCustomAttributes(typeof(PersistentAttribute),false).Length>0 );
			}

			private static bool GetPropsFromConfig(){
				bool ret=false;
 
 
						 
				return ret;
			}

			/// <summary>
			/// GetPropsFromConfig returns false, so the "this" and "is" descriptors below are not
			/// added.
			/// </summary>
			private static bool enableSpecialProperties=GetPropsFromConfig();


			/// <summary>
			/// Returns the descriptors of t; during recursion, parents carries the chain of
			/// embedded value-type properties above t.
			/// </summary>
			private static System.Collections.ArrayList GetPropertyDescriptors(System.Type t,PropertyInfo[] parents,bool DesignMode,IModifiable txnAllowsModification){
				PropertyInfo[] pis=t.GetProperties();
				System.Collections.ArrayList properties=new System.Collections.ArrayList(2+pis.Length);
				//the next case is for persistent types only
				if(t.IsValueType==false && IsPersistenceCapable(t)){
 
					if(enableSpecialProperties){
						properties.Add(new SelfPropertyDescriptor(t));
						properties.Add(new StatePropertyDescriptor(t,DesignMode));
					}
				}
				
				if(DesignMode){//this does not have to be cloned, but both algorithms differ subtle
					foreach(PropertyInfo pi in pis){
						// A persistent struct member is not a column itself. Its own properties
						// are added instead, with the member appended to the parent path, so
						// Address gives Address:City.
						if(pi.PropertyType.IsValueType && IsPersistenceCapable(pi.PropertyType) ){
							PropertyInfo[] parsv;
							if(parents==null){
								parsv =new PropertyInfo[]{pi};
							}else{
								parsv=new PropertyInfo[parents.Length+1];
								parents.CopyTo(parsv,0);
								parsv[parents.Length]=pi;
							}
							properties.AddRange(GetPropertyDescriptors(pi.PropertyType,parsv,DesignMode,txnAllowsModification));
						}else{
							properties.Add(new DesignTimePropertyDescriptor(pi,parents,null));
						}
					}
				}else{
					foreach(PropertyInfo pi in pis){
						if(pi.PropertyType.IsValueType && IsPersistenceCapable(pi.PropertyType) ){
							PropertyInfo[] parsv;
							if(parents==null){
								parsv =new PropertyInfo[]{pi};
							}else{
								parsv=new PropertyInfo[parents.Length+1];
								parents.CopyTo(parsv,0);
								parsv[parents.Length]=pi;
							}
							properties.AddRange(GetPropertyDescriptors(pi.PropertyType,parsv,DesignMode,txnAllowsModification));
						}else{
							// The type's full name becomes the declaring name, and the reference
							// flag decides between wrapping the property and wrapping or passing
							// on its value.
							properties.Add(new PersistentPropertyDescriptor(t.FullName,pi.Name,pi,IsReference(pi.PropertyType),txnAllowsModification,parents,null));
						}
					}
				}
 
				return properties;
			}

			/// <summary>
			/// Strings and value types are not references. Other types are, unless they are
			/// ICollection or implement it, so a List is not a reference but a plain class is.
			/// </summary>
			internal static bool IsReference(System.Type t){
				if( t.IsValueType || t==typeof(string)){
					return false;
				}else{
					return  t.GetInterface(typeof(ICollection).FullName) ==null && t!=typeof(ICollection) ;
				}
			}
	}
}
