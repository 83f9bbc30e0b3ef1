/*
 * Describes one method's signature and invokes it on a target object with an argument array.
 */
using System;
namespace OpenAccess.Reflect
{
	
	[CLSCompliant(false)]
	public interface Method
	{
		Class getDeclaringClass();
		int getModifiers();
		string getName();
		Class[] getParameterTypes();
		Class getReturnType();
		object invoke(object obj, object[] args);
	}
}
