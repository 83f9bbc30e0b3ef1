namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	public partial class MdPropertySet
	{
		/// <summary>
		/// Makes bean the object edited: its string, int and boolean bean properties (with a
		/// getter and a setter) become the property list, sorted by name, each with the bean's
		/// current value as default; values set before are written to the new bean.
		/// </summary>
		virtual public void  setBean(System.Object bean)
		{
			this.bean = bean;
			propertyList.clear();
			if (bean == null)
			{
				return;
			}
			java.lang.Class c = com.ms.vjsharp.lang.ObjectImpl.getClass(bean);
			java.util.TreeMap found = new java.util.TreeMap();
			java.lang.reflect.Method[] methods = c.getMethods();
			for (int i = 0; i < methods.Length; i++)
			{
				System.String n = methods[i].getName();
				if (!n.StartsWith("set") || n.Length < 4 || methods[i].getParameterTypes().Length != 1)
				{
					continue;
				}
				java.lang.Class type = methods[i].getParameterTypes()[0];
				if (type != java.lang.Class.FromType(typeof(System.String)) && type != java.lang.Integer.TYPE && type != java.lang.Boolean.TYPE)
				{
					continue;
				}
				System.String name = System.Char.ToLowerInvariant(n[3]) + n.Substring(4);
				try
				{
					found.put(name, new java.beans.PropertyDescriptor(name, c));
				}
				catch (java.beans.IntrospectionException)
				{
					// a setter without a matching getter is not a property
				}
			}
			for (java.util.Iterator it = found.values().iterator(); it.hasNext(); )
			{
				java.beans.PropertyDescriptor pd = (java.beans.PropertyDescriptor) it.next();
				Prop p = new Prop(this, pd);
				updatePickList(p, pd);
				System.Object current = pd.getReadMethod().invoke(bean, new System.Object[0]);
				p.setDef(current == null ? null : com.ms.vjsharp.lang.ObjectImpl.toString(current));
				propertyList.add(p);
				System.String s = (System.String) values.get(pd.getName());
				if (s != null)
				{
					try
					{
						p.setValueStr(s);
					}
					catch (System.Exception x)
					{
						error(com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(x));
					}
				}
			}
		}
	}
}
