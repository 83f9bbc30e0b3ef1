/*
 * Binds a bean's properties to editable string values. Each Prop wraps one property descriptor.
 * The values map holds the text entered for each property name. Prop.setValue records the text, or
 * drops it when it is null, and then pushes the text, or the Prop's default when none was entered,
 * into the bean through its setter. Before the setter is called, tokens are resolved (when
 * allowTokens is set) and the text is converted to the property type.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	public partial class MdPropertySet
	{
		virtual public System.Object getBean()
		{
			System.Object t_getBean = bean;
			return t_getBean;
		}

		virtual public java.util.List getPropertyList()
		{
			java.util.List t_getPropertyList = propertyList;
			return t_getPropertyList;
		}

        /// <summary>
        /// Builds a new map on each call from property name to each Prop's default text. An entry's
        /// value is null when no default was set.
        /// </summary>
        virtual public java.util.HashMap getDefaultValues()
        {
            int c = propertyList.size();
            java.util.HashMap ht = new java.util.HashMap();
            for (int i = 0; i < c; i++)
            {
                Prop p = (Prop)propertyList.get(i);
                ht.put(p.pd.getName(), p.def);
            }
            java.util.HashMap t_getDefaultValues = ht;
            return t_getDefaultValues;
        }

        /// <summary>
        /// Returns the live map itself, so changes made to it affect later reads by every Prop.
        /// </summary>
        virtual public java.util.HashMap getValues()
        {
            java.util.HashMap t_getValues = values;
            return t_getValues;
        }

        /// <summary>
        /// Only the stored texts are dropped. Values already pushed into the bean are left as they
        /// are.
        /// </summary>
        virtual public void  clear()
        {
            values.clear();
        }

		/// <summary>
		/// Boolean properties get the shared boolean pick list. For a String property, a trailing
		/// brace list in its short description becomes the pick list and is removed from the
		/// description. For example, "Mode {fast,slow}" gives p1=5 and p2=15, so the pick list is
		/// [fast, slow] and the description becomes "Mode ".
		/// </summary>
		private void  updatePickList(Prop p, java.beans.PropertyDescriptor pd)
		{
			java.lang.Class type = pd.getPropertyType();
			if (type == java.lang.Boolean.TYPE)
			{
				p.setPickList(PickLists.BOOLEAN);
			}
			else if (type == java.lang.Class.FromType(typeof(System.String)))
			{
				System.String desc = pd.getShortDescription();
				int p1 = desc.LastIndexOf('{');
				int p2 = desc.LastIndexOf('}');
				if (p1 < p2)
				{
                    java.util.ArrayList l = new java.util.ArrayList();
					java.util.StringTokenizer st = new java.util.StringTokenizer(desc.Substring(p1 + 1, ((p2) - (p1 + 1))), ",", false);
					while (st.hasMoreTokens())
					{
						l.add(st.nextToken());
					}
					p.setPickList(l);
					p.setDescription(desc.Substring(0, (p1) - (0)));
				}
			}
		}
		
		/// <summary>
		/// A setter failure reached through reflection arrives wrapped, so the exception thrown
		/// inside the invoked method is logged instead of the wrapper.
		/// </summary>
		private void  error(java.lang.Throwable x)
		{
			if (x is java.lang.reflect.InvocationTargetException)
			{
				x = ((java.lang.reflect.InvocationTargetException) x).getTargetException();
			}
			project.getLogger().error(x);
		}
		
		/// <summary>
		/// When allowTokens is set, text is passed through the project's token resolver before it
		/// is converted for the bean. The stored text keeps its tokens.
		/// </summary>
		public MdPropertySet(MdProject project, bool allowTokens)
		{
            this.propertyList = new java.util.ArrayList();
            this.values = new java.util.HashMap();
			this.project = project;
			this.allowTokens = allowTokens;
		}
		private java.util.List propertyList;
		private java.util.HashMap values;
		private System.Object bean;
		private MdProject project;
		private bool allowTokens;

		/// <summary>
		/// Describes one bean property: its descriptor, default text, optional pick list and
		/// description. It reads and writes its text through the enclosing set's values map.
		/// </summary>
		public class Prop
		{
            virtual public void  setPickList(java.util.List pickList)
            {
                this.pickList = pickList;
            }

            virtual public java.util.List getPickList()
            {
                java.util.List t_getPickList = pickList;
                return t_getPickList;
            }

            /// <summary>
            /// Wraps the stored, unresolved text together with the pick list, default and read-only
            /// flag for editing. The text is null when nothing has been entered.
            /// </summary>
            virtual public MdValue getValue()
            {
                System.String ss = getValueStr();
                MdValue v = new MdValue(ss);
                v.setPickList(pickList);
                v.setDefText(def);
                v.setReadOnly(readOnly);
                return v;
            }
			
			/// <summary>
			/// Throws before changing anything when the property has no setter. For example, with a
			/// default of "10", null text removes the entry and the bean's int setter receives 10.
			/// </summary>
			virtual public void  setValue(MdValue v)
			{
				if (readOnly)
				{
					throw new MdVetoException("Property '" + description + "' is read only");
				}
				System.String ss = v.getText();
				System.String pn = pd.getName();
				if (ss == null)
				{
					enclosingInstance.values.remove(pn);
				}
				else
				{
					enclosingInstance.values.put(pn, ss);
				}
				setValueStr(ss != null?ss:def);
			}
			
			virtual public System.String getValueStr()
			{
				System.String t_getValueStr = (System.String) enclosingInstance.values.get(pd.getName());
				return t_getValueStr;
			}
			
			/// <summary>
			/// Resolves tokens whether or not allowTokens is set.
			/// </summary>
			virtual public System.String getValueTokenReplaced()
			{
				System.String t_getValueTokenReplaced = enclosingInstance.project.resolveToken(getValueStr());
				return t_getValueTokenReplaced;
			}
			
			/// <summary>
			/// Null text is passed to the setter as null. A String property receives the text as it
			/// is, and an int property is parsed with the Integer constructor.
			/// </summary>
			virtual public void  setValueStr(System.String s)
			{
				System.Object value;
				if (s == null)
				{
					value = null;
				}
				else
				{
					if (enclosingInstance.allowTokens)
					{
						s = enclosingInstance.project.resolveToken(s);
					}
					
					java.lang.Class type = pd.getPropertyType();
					if (type == java.lang.Class.FromType(typeof(System.String)))
					{
						value = s;
					}
					else if (type == java.lang.Integer.TYPE)
					{
						value = new java.lang.Integer(s);
					}
					else
					{
						// Any other type is read as a boolean: Boolean.valueOf is true only for
						// "true" in any letter case, so "yes" gives false.
						value = java.lang.Boolean.valueOf(s);
					}
				}
				
				java.lang.reflect.Method setter = pd.getWriteMethod();
				System.Object[] args = new System.Object[]{value};
				setter.invoke(enclosingInstance.bean, args);
			}
			
			virtual public System.String getDef()
			{
				System.String t_getDef = def;
				return t_getDef;
			}
			
			virtual public void  setDef(System.String def)
			{
				this.def = def;
			}
			
			virtual public System.String getDisplayName()
			{
				System.String t_getDisplayName = pd.getDisplayName();
				return t_getDisplayName;
			}

            virtual public void  setDescription(System.String description)
            {
                this.description = description;
            }
            virtual public System.String getDescription()
            {
                System.String t_getDescription = description;
                return t_getDescription;
            }

			public java.beans.PropertyDescriptor pd;

			private java.util.List pickList;
			public System.String def;
			private System.String description;
			private bool readOnly;
			private MdPropertySet enclosingInstance;
			
			/// <summary>
			/// Java Beans returns the display name as the short description when none is set, so a
			/// Prop whose description equals the display name ends up with no description. A
			/// property without a write method is marked read only.
			/// </summary>
			public Prop(MdPropertySet enclosingInstance, java.beans.PropertyDescriptor pd)
			{
				this.enclosingInstance = enclosingInstance;
				this.pd = pd;
				description = pd.getShortDescription();
				if (description.Equals(pd.getDisplayName()))
				{
					description = null;
				}
				readOnly = pd.getWriteMethod() == null;
			}
		}
	}
}
