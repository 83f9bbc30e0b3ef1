/*
 * Declares a Java-style reflection view of a field: its name, type, declaring class and modifiers,
 * typed reads of a given object, an untyped read and an untyped write, and the checked exceptions
 * each of them is declared to throw.
 */
using System;
using com.ms.vjsharp.cor;

namespace OpenAccess.Reflect
{
	[JavaInterface]    [CLSCompliant(false)]
	public interface Field
	{
		object getWrapped();

		string getName();

		[JavaThrownExceptions("1;java/lang/IllegalAccessException;")]
		long getLong(object obj);

		[JavaThrownExceptions("1;java/lang/IllegalAccessException;")]
		int getInt(object obj);

		[JavaThrownExceptions("1;java/lang/IllegalAccessException;")]
		void set(object o1, object o2);

		[JavaThrownExceptions("2;java/lang/IllegalArgumentException;java/lang/IllegalAccessException;")]
		object get(object o);

		int getModifiers();

		Class getType();

		Class getDeclaringClass();
	}
}
