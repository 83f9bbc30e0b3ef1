/*
 * Wraps a J# java.lang.Class behind the OpenAccess Class interface and converts arguments and
 * results between the wrapper types and the underlying java.lang and System.Type objects. Field
 * lookups go through per-instance caches inside synchronized methods. Methods and constructors are
 * wrapped anew on each call. Identity is by class name: the hash is taken from the name once at
 * construction, and Equals compares names. Collection and dictionary checks convert to a
 * System.Type and ask one shared metadata helper.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace OpenAccess.Reflect
{
/**
	* The implementation of OpenAccess.Reflect.Class as wrapper class for java.lang.Class.
	* Additionally, this implementation provides different caches for having speed advantages
	* for requesting java.lang.reflect.* or OpenAccess.Reflect.* object.<br>
	* This implementation has not been provided for general use outside of the .NET OpenAccess SDK.
	* 
	* @see OpenAccess.Reflect.Class
	*/
[System.CLSCompliant(false)]
public sealed class RuntimeClass : Class 
{
    /// <summary>
    /// The wrapped class; every query below goes to it or to its System.Type from ToType.
    /// </summary>
    public readonly java.lang.Class del;
    public readonly java.lang.Class alsoEqual;
    
    /// <summary>
    /// Name hash fixed at construction; GetHashCode returns it, and Equals checks that the current
    /// name still yields it.
    /// </summary>
    private readonly int hc;

    /// <summary>
    /// Name-to-RuntimeField caches for getField and getDeclaredField, filled lazily and touched
    /// only inside synchronized methods.
    /// </summary>
    public java.util.HashMap fieldCache = new java.util.HashMap();
    public java.util.HashMap declaredFieldCache = new java.util.HashMap();

    /// <summary>
    /// Stay null until the first getFields or getDeclaredFields call builds them; later calls
    /// return that same array instance.
    /// </summary>
    public Field[] allFields = null;
    public Field[] allDeclaredFields = null;

    /// <summary>
    /// One helper shared by all instances, used only for the collection, dictionary and
    /// generic-definition checks.
    /// </summary>
    private static MetaDataHelper helper = new RuntimeMetaDataHelper();

    public RuntimeClass(java.lang.Class del) 
    {
        this.del = del;
        hc = com.ms.vjsharp.lang.StringImpl.hashCode(del.getName());
        alsoEqual = null;
    }
    
    public RuntimeClass(java.lang.Class del, java.lang.Class alsoEqual) 
    {
        this.del = del;
        hc = com.ms.vjsharp.lang.StringImpl.hashCode(del.getName());
        this.alsoEqual = alsoEqual;
    }
    
    public object getWrapped() 
    {
        return del;
    }
    
    public string getName() 
    {
        return del.getName();
    }
    
    /// <summary>
    /// Null input yields null rather than an empty array; each element must be a RuntimeClass, or
    /// the cast throws InvalidCastException.
    /// </summary>
    public static java.lang.Class[] convArray(Class[] arguments) 
    {
        java.lang.Class[] convArg = null;
        if (arguments != null) 
        {
            convArg = new java.lang.Class[arguments.Length];
            for (int i = 0; i < arguments.Length; i++) 
            {
                convArg[i] = ((RuntimeClass)arguments[i]).del;
            }
        }
        return convArg;
    }
    
    private static System.Type[] convArrayToTypes(Class[] arguments) 
    {
        System.Type[] convArg = null;
        if (arguments != null) 
        {
            convArg = new System.Type[arguments.Length];
            for (int i = 0; i < arguments.Length; i++) 
            {
                convArg[i] = ((RuntimeClass)arguments[i]).del.ToType();
            }
        }
        return convArg;
    }
    
    /// <summary>
    /// Reverse direction: each java.lang.Class becomes a Class through ClassHelper.FromClass; null
    /// input again yields null.
    /// </summary>
    public static Class[] convArray(java.lang.Class[] arguments) 
    {
        Class[] convArg = null;
        if (arguments != null) 
        {
            convArg = new Class[arguments.Length];
            for (int i = 0; i < arguments.Length; i++) 
            {
                convArg[i] = OpenAccess.RT.ClassHelper.FromClass(arguments[i]);
            }
        }
        return convArg;
    }
    
    /// <summary>
    /// Every wrapper gets this instance as its declaring class, so inherited methods from
    /// getMethods report this class rather than the one declaring them. The array must not be null.
    /// </summary>
    public Method[] convArray(java.lang.reflect.Method[] mtds) 
    {
        Method[] convArg = new Method[mtds.Length];
        for (int i = 0; i < convArg.Length; i++) 
        {
            convArg[i] = new RuntimeMethod(mtds[i], this);
        }
        return convArg;
    }

    /// <summary>
    /// Not cached: each call builds a new RuntimeMethod.
    /// </summary>
    public Method getMethod(string name, Class[] arguments) 
    {
        Method method = new RuntimeMethod(del.getMethod(name, convArray(arguments)), this);
		return method;
    }
    
    /// <summary>
    /// Uses .NET reflection so that non-public parameterless constructors are found too; a missing
    /// one, or any exception from the call, surfaces as java.lang.InstantiationException, the
    /// latter keeping only the original message.
    /// </summary>
    public object newInstance() 
    {
        System.Type type = del.ToType();
        BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
 
        System.Reflection.ConstructorInfo ci = type.GetConstructor(
			bindingFlags, null, new System.Type[0], null);
        if (ci == null) 
        {
            throw new java.lang.InstantiationException("no no-args ctor found in "+ del.getName());
        }
        try 
        {
            return ci.Invoke(new object[0]);
        }
        catch (System.Exception t) 
        {
            throw new java.lang.InstantiationException(t.Message);
        }
    }

    /// <summary>
    /// Synchronized on this instance so the check-then-put cannot race; a lookup that throws caches
    /// nothing, so the next call tries again.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public Field getField(string name) 
    {
        Field field = (Field)fieldCache.@get(name);
        
        if (field == null) {
            java.lang.reflect.Field fieldTemp = del.getField(name);
            field = new RuntimeField(fieldTemp);
            fieldCache.put(name, field);
        }
        return field;
    }
    
    [MethodImpl(MethodImplOptions.Synchronized)]
    public Field getDeclaredField(string name) 
    {
        Field field =
          (Field) declaredFieldCache.@get(name);
        
        if (field == null) {
            java.lang.reflect.Field fieldTemp = del.getDeclaredField(name);
            field = new RuntimeField(fieldTemp);
            declaredFieldCache.put(name, field);
        }
        return field;
    }
    
    /// <summary>
    /// The first call wraps all public fields of del; the cached array itself is returned, so
    /// writes into it are seen by later callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public Field[] getFields() 
    {
        if (allFields == null) {
            java.lang.reflect.Field[] flds = del.getFields();
            allFields = new Field[flds.Length];
            for (int i=0; i<flds.Length; i++) {
               allFields[i] = new RuntimeField(flds[i]);
            }
        }
        return allFields;
    }
    
    [MethodImpl(MethodImplOptions.Synchronized)]
    public Field[] getDeclaredFields() 
    {
        if (allDeclaredFields == null) {
            java.lang.reflect.Field[] flds = del.getDeclaredFields();
            allDeclaredFields = new Field[flds.Length];
            for (int i=0; i<flds.Length; i++) {
               allDeclaredFields[i] = new RuntimeField(flds[i]);
            }
        }
        return allDeclaredFields;
    }

    public java.lang.ClassLoader getClassLoader() 
    {
        return del.getClassLoader();
    }

    public Method getDeclaredMethod(string name,
        Class[] arguments) 
    {
        Method method = new RuntimeMethod(del.getDeclaredMethod(name, convArray(arguments)), this);
        return method;
    }

    public bool isAssignableFrom(Class other) 
    {
        // other must be a RuntimeClass, or the cast throws.
        return del.isAssignableFrom(((RuntimeClass)other).del);
    }

    public Class getComponentType() 
    {
        java.lang.Class componentType = del.getComponentType();
        Class c = componentType != null ? OpenAccess.RT.ClassHelper.FromClass(componentType) : null;
        return c;
    }

    public bool isInterface() {
        return del.isInterface();
    }

    public Class[] getInterfaces() {
        return convArray(del.getInterfaces());
    }

    /// <summary>
    /// A .NET lookup for a public instance constructor with the converted types decides the
    /// outcome: no match returns null instead of throwing, a match wraps del's own constructor.
    /// Null args counts as an empty parameter list for that check.
    /// </summary>
    public Constructor getConstructor(Class[] args) 
    {
        System.Type[] typeArgs = convArrayToTypes(args) ?? new System.Type[0];

        System.Reflection.ConstructorInfo method = del.ToType().GetConstructor(BindingFlags.Instance|BindingFlags.Public,null,typeArgs,null);
        Constructor c;
        if (method == null)
            c = null;
        else
            c = new RuntimeConstructor(del.getConstructor(convArray(args)), this);
        return c;
    }

    /// <summary>
    /// Unlike getConstructor, there is no .NET pre-check; del's result is wrapped directly.
    /// </summary>
    public Constructor getDeclaredConstructor(
        Class[] args) 
    {
        Constructor method = new RuntimeConstructor(
            del.getDeclaredConstructor(convArray(args)), this);
        return method;
    }

    public Class getSuperclass() {
        java.lang.Class superclass = del.getSuperclass();
        Class sc = superclass != null ? OpenAccess.RT.ClassHelper.FromClass(superclass) : null;
        return sc;
    }

    public Method[] getMethods() {
        Method[] mtds = convArray(del.getMethods());
        return mtds;
    }

    public Method[] getDeclaredMethods() {
        return convArray(del.getDeclaredMethods());
    }

    public bool isPrimitive() {
        return del.isPrimitive();
    }

    public bool isArray() {
        return del.isArray();
    }

    public int getModifiers() {
        return del.getModifiers();
    }

    public bool isInstance(object o) {
        return del.isInstance(o);
    }

    public override string ToString() {
        return del.ToString();
    }

    /// <summary>
    /// Reference equality comes first; otherwise only Class and java.lang.Class values can match,
    /// and they do when their names equal this name. A name whose hash differs from the stored one
    /// raises a RuntimeException.
    /// </summary>
    public override bool Equals(object other) {
        if (other == (object)this) {
            return true;
        } else if (other != null) {
            string localName = del.getName();
            if (hc != com.ms.vjsharp.lang.StringImpl.hashCode(localName)) {
                throw new java.lang.RuntimeException("RuntimeClass delegate has changed.");
            }
            if (other is Class) {
                return com.ms.vjsharp.lang.StringImpl.equals(localName, ((Class)other).getName());
            } else if (other is java.lang.Class) {
                return com.ms.vjsharp.lang.StringImpl.equals(localName, ((java.lang.Class)other).getName());
            }
        }
        return false;
    }
    
    public override int GetHashCode() {
        return hc;
    }

    public System.Type ToType() {
        System.Type type = del.ToType();
        return type;
    }

    public bool IsDotNetCollection() 
    {
        bool isDotNetCollection = helper.IsDotNetCollection(del.ToType());
        return isDotNetCollection;
    }
            
    public bool IsDotNetOrderedCollection() 
    {
        bool isDotNetOrderedCollection = helper.IsDotNetOrderedCollection(del.ToType());
        return isDotNetOrderedCollection;
    }

    public bool IsDotNetDictionary() 
    {
        bool isDotNetDictionary = helper.IsDotNetDictionary(del.ToType());
        return isDotNetDictionary;
    }

    public bool IsStruct() 
    {
        System.Type type = del.ToType();
        return type.IsValueType;
    }

    // i.e.: IsStruct() && IsPersistenceCapable
    public bool IsPersistentStruct() 
    {
        System.Type type = del.ToType();
        if (type.IsValueType)
        {
            // The interface type is resolved by name from this class's assembly, then matched
            // against the value type's interfaces by exact full name.
            System.Type PersistenceCapableType = typeof(RuntimeClass).Assembly.GetType("OpenAccess.SPI.dataobjects.PersistenceCapable");
            return type.GetInterface(PersistenceCapableType.FullName, false) != null ? true : false;
        }
        else
            return false;
    }
    
    public bool IsGenericType() 
    {
        System.Type type = del.ToType();
        return type.IsGenericType;
    }

    /// <summary>
    /// For a closed generic type whose open definition the helper accepts, the result wraps that
    /// definition via ClassHelper.FromType; non-generic types and rejected definitions return this
    /// instance.
    /// </summary>
    public Class GetGenericTypeDefinition() 
    {
        System.Type type = ToType();
        if (type.IsGenericType)
        {
            System.Type definition = type.GetGenericTypeDefinition();
            if (helper.IsGenericListCollectionDictionaryAssignableFrom(definition))
            {
                return OpenAccess.RT.ClassHelper.FromType(definition);
            }
        }
       return this;
    }

    public object newArrayInstance(int length)
    {
        // del serves as the element type of the new array.
        object arrayInstance = java.lang.reflect.Array.newInstance(del, length);
        return arrayInstance;
    }
    
    /// <summary>
    /// Hides the inherited method; the result of ObjectImpl.clone is discarded, and the returned
    /// shallow copy shares the caches and field arrays with the original.
    /// </summary>
    public new object MemberwiseClone()  
    {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
}
}
