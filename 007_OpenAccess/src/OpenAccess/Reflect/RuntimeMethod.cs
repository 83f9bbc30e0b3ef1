/*
 * Wraps a java.lang.reflect.Method with the Class it was obtained from and forwards metadata and
 * invocation to it. Wrappers are converted both ways: parameter and return types come back as
 * Class, and RuntimeClass arguments go in as java.lang.Class.
 */
namespace OpenAccess.Reflect
{
/**
 * The implementation of OpenAccess.Reflect.Method as wrapper class
 * for java.lang.reflect.Method.
 * This implementation has not been provided for general use outside of the .NET OpenAccess SDK.
 * @see OpenAccess.Reflect.Method
 */
[System.CLSCompliant(false)]
public sealed class RuntimeMethod : Method {

    private java.lang.reflect.Method del;
    /// <summary>
    /// Set by the creator; RuntimeClass passes itself, so this can differ from the class that
    /// declares the method.
    /// </summary>
    private Class declClass;

    public RuntimeMethod(java.lang.reflect.Method del, Class declClass) {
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

    public Class getReturnType() {
        return OpenAccess.RT.ClassHelper.FromClass(del.getReturnType());
    }

    /// <summary>
    /// Copies args so the caller's array is untouched, unwrapping each RuntimeClass to its
    /// java.lang.Class; other values, and null args, pass through.
    /// </summary>
    public object invoke(object obj, 
                            object[] args)
    {
        if (args != null) {
            object[] @params = args;
            args = new object[@params.Length];
            for (int i = 0; i < @params.Length; i++) {
                if (@params[i] is RuntimeClass) {
                    args[i] = ((RuntimeClass)@params[i]).del;
                } else {
                    args[i] = @params[i];
                }
            }
        }
        return del.invoke(obj, args);
    }
    
    public new object MemberwiseClone() 
    {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
    
    public override string ToString() {
        return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
    }
}
}
