// Stand-in for the J# class library (vjslib) type java.beans.PropertyDescriptor, which no registry
// serves: a bean property found by its getX/isX and setX methods.
namespace java.beans
{
	public class PropertyDescriptor
	{
		private readonly string name;
		private readonly java.lang.reflect.Method readMethod;
		private readonly java.lang.reflect.Method writeMethod;
		private readonly java.lang.Class propertyType;
		private string displayName;
		private string shortDescription;

		public PropertyDescriptor(string propertyName, java.lang.Class beanClass)
		{
			if (propertyName == null || propertyName.Length == 0)
				throw new IntrospectionException("bad property name");
			name = propertyName;
			string cap = char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1);
			readMethod = find(beanClass, "is" + cap, new java.lang.Class[0]);
			if (readMethod == null || readMethod.getReturnType() != java.lang.Boolean.TYPE)
				readMethod = find(beanClass, "get" + cap, new java.lang.Class[0]);
			if (readMethod == null)
				throw new IntrospectionException("Method not found: is" + cap);
			propertyType = readMethod.getReturnType();
			writeMethod = find(beanClass, "set" + cap, new java.lang.Class[] { propertyType });
			if (writeMethod == null)
				throw new IntrospectionException("Method not found: set" + cap);
		}

		private static java.lang.reflect.Method find(java.lang.Class c, string name, java.lang.Class[] args)
		{
			try
			{
				return c.getMethod(name, args);
			}
			catch (java.lang.NoSuchMethodException)
			{
				return null;
			}
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual java.lang.Class getPropertyType()
		{
			return propertyType;
		}

		public virtual java.lang.reflect.Method getReadMethod()
		{
			return readMethod;
		}

		public virtual java.lang.reflect.Method getWriteMethod()
		{
			return writeMethod;
		}

		public virtual string getDisplayName()
		{
			return displayName != null ? displayName : name;
		}

		public virtual void setDisplayName(string displayName)
		{
			this.displayName = displayName;
		}

		public virtual string getShortDescription()
		{
			return shortDescription != null ? shortDescription : getDisplayName();
		}

		public virtual void setShortDescription(string text)
		{
			shortDescription = text;
		}
	}

	public class IntrospectionException : java.lang.Exception
	{
		public IntrospectionException(string message) : base(message) { }
	}
}
