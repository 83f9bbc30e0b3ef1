/*
 * Wraps a java.lang.reflect.Field and forwards reads, writes and metadata queries to it, turning
 * class-valued results into Class wrappers through ClassHelper.FromClass. Equality and hashing are
 * those of the wrapped field.
 */
namespace OpenAccess.Reflect
{
/**
 * The implementation of OpenAccess.Reflect.Field as wrapper class for java.lang.reflect.Field.
 * This implementation has not been provided for general use outside of the .NET OpenAccess SDK.
 * @see OpenAccess.Reflect.Field
 */
[System.CLSCompliant(false)]
public sealed class RuntimeField : Field {
	
    public java.lang.reflect.Field del;

    public RuntimeField(java.lang.reflect.Field del) {
        this.del = del;
    }

    public object getWrapped() {
        return del;
    }

    public string getName() {
        return del.getName();
    }

    public long getLong(object obj)
    {
        return del.getLong(obj);
    }

    public int getInt(object obj)
    {
        return del.getInt(obj);
    }

    public void set(object o1, object o2)
    {
        del.set(o1, o2);
    }

    /// <summary>
    /// A value that is a java.lang.Class comes back wrapped; any other value, null included, is
    /// returned as is. set does no such conversion.
    /// </summary>
    public object get(object o)
    {
        object value =  del.get(o);
        if (value is java.lang.Class) {
            return OpenAccess.RT.ClassHelper.FromClass((java.lang.Class)value);
        }
        return value;
    }

    public int getModifiers() {
        return del.getModifiers();
    }

    public Class getType() {
        return OpenAccess.RT.ClassHelper.FromClass(del.getType());
    }

    public Class getDeclaringClass() {
        return OpenAccess.RT.ClassHelper.FromClass(del.getDeclaringClass());
    }

    public override string ToString() {
        return del.ToString();
    }

    /// <summary>
    /// Another Field is compared by its getWrapped object, so two wrappers over equal fields are
    /// equal; any other object is compared with del directly.
    /// </summary>
    public override bool Equals(object other) {
        if (other is Field) {
            return del.Equals(((Field)other).getWrapped());
        }
        return del.Equals(other);
    }

    public override int GetHashCode() {
        return del.GetHashCode();
    }
    
    /// <summary>
    /// The returned shallow copy shares del; the result of ObjectImpl.clone is discarded.
    /// </summary>
    public new object MemberwiseClone() 
    {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
}
}
