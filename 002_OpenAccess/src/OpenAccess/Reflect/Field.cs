/*
 * Reads and writes one field on a given target object and reports its name, modifiers, type and
 * declaring class.
 */
using System;
namespace OpenAccess.Reflect
{
	
	[CLSCompliant(false)]
	public interface Field
	{
		object getWrapped();
		string getName();
		long getLong(object obj);
		int getInt(object obj);
		void set(object o1, object o2);
		object get(object o);
		int getModifiers();
		Class getType();
		Class getDeclaringClass();
	}
}
