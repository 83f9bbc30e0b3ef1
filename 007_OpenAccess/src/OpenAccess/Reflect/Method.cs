/*
 * Declares a Java-style reflection view of a method: its declaring class, modifiers, name,
 * parameter and return types, and invoke, which is declared to throw three checked exceptions.
 */
using System;
using com.ms.vjsharp.cor;

namespace OpenAccess.Reflect
{
	[JavaInterface]    [CLSCompliant(false)]
	public interface Method
	{
		Class getDeclaringClass();

		int getModifiers();

		string getName();

		Class[] getParameterTypes();

		Class getReturnType();

		[JavaThrownExceptions("3;java/lang/IllegalAccessException;java/lang/IllegalArgumentException;java/lang/reflect/InvocationTargetException;")]
		object invoke(object obj, object[] args);
	}
}
