/*
 * Wraps a java.lang.reflect.Constructor together with the Class it was looked up on, forwarding
 * queries to it and turning parameter types back into Class wrappers.
 */
using java.lang;

namespace OpenAccess.Reflect
{
/**
 * The implementation of OpenAccess.Reflect.Constructor as wrapper class for
 * java.lang.reflect.Constructor.
 * This implementation has not been provided for general use outside of the .NET OpenAccess SDK.
 * @see OpenAccess.Reflect.Constructor
 */
[System.CLSCompliant(false)]
public sealed class RuntimeConstructor : Constructor {

    private java.lang.reflect.Constructor del;
    /// <summary>
    /// Returned as given by getDeclaringClass, not derived from del.
    /// </summary>
    private Class declClass;

    public RuntimeConstructor(java.lang.reflect.Constructor del, Class declClass) {
        this.del = del;
        this.declClass = declClass;
    }

    public Class getDeclaringClass() {
        return declClass;
    }

    public int getModifiers() {
        return del.getModifiers();
    }

    public string getName() {
        return del.getName();
    }

    public Class[] getParameterTypes() {
        return RuntimeClass.convArray(del.getParameterTypes());
    }

    /// <summary>
    /// Copies args into a new array and swaps each RuntimeClass for its java.lang.Class, so the
    /// caller's array is left unchanged; null args passes through as null.
    /// </summary>
    public object newInstance(object[] args)
    {

        if (args != null) {
            object[] @params = args;
            args = new object[@params.Length];
            for (int i = 0; i < @params.Length; i++) 
            {
                if (@params[i] is RuntimeClass) {
                    args[i] = ((RuntimeClass)@params[i]).del;
                } else {
                    args[i] = @params[i];
                }
            }
        }
        return del.newInstance(args);
    }
    
    public new object MemberwiseClone()  {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
    /// <summary>
    /// Formatted by ObjectImpl.jloToString on this wrapper, not by del.
    /// </summary>
    public override string ToString() {
        return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
    }
}
}
