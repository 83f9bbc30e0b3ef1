/*
 * Static helpers that classify and take apart reflection Types for the enhancer. They recognize
 * primitive and built-in value types, peel array, pointer and by-ref wrappers down to the element
 * type, and record those wrappers as an Operations list. They also trim bracketed parts from
 * generic type names and look up a type's PersistentAttribute. Operations keeps wrapper steps
 * innermost first and outermost last, so two lists can be compared by suffix.
 */
using System;
using System.Reflection;
using OpenAccess;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// This class encapsulates various type utility methods used by the
	/// enhancer.
	/// </summary>
	/// 
	public class Util
	{
		private Util() 
		{
		}

		/// <summary>
		/// Returns false only for the twelve integer, floating-point, char and boolean types
		/// listed, matched by full name; every other type, including decimal and string, returns
		/// true.
		/// </summary>
		public static bool CheckNonPrimitiveType(Type t)
		{
			if (t.FullName == "System.Int32") {
				return false;
			} else if (t.FullName == "System.Int16") {
				return false;
			} else if (t.FullName == "System.SByte") {
				return false;
			} else if (t.FullName == "System.Int64") {
				return false;
			} else if (t.FullName == "System.UInt32") {
				return false;
			} else if (t.FullName == "System.UInt16") {
				return false;
			} else if (t.FullName == "System.UInt64") {
				return false;
			} else if (t.FullName == "System.Byte") {
				return false;
			} else if (t.FullName == "System.Double") {
				return false;
			} else if (t.FullName == "System.Single") {
				return false;
			} else if (t.FullName == "System.Char") {
				return false;
			} else if (t.FullName == "System.Boolean") {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Also counts DateTime and decimal as built in.
		/// </summary>
		public static bool CheckNonBuiltInValueType(Type t)
		{
			if (!CheckNonPrimitiveType (t) || t == typeof (DateTime) || t == typeof (decimal))
				return false;
			return true;
		}

		public static Type GetElementType(Type t) 
		{
			Type z = t;
			while (z.IsArray || z.IsPointer || z.IsByRef) 
			{
				z = z.GetElementType();
			}
			return z;
		}

		/// <summary>
		/// Ranks are listed innermost first. For int[][,] the loop sees rank 1, then rank 2,
		/// inserting each at the front, which gives {2, 1}. A leading by-ref is dropped, and a
		/// pointer ends the loop.
		/// </summary>
		public static int[] GetArrayDimensions(Type t) 
		{
			System.Collections.ArrayList dims = new System.Collections.ArrayList();
			if (t.IsByRef)
				t = t.GetElementType();
			while (t.IsArray) 
			{
				dims.Insert(0,t.GetArrayRank());
				t = t.GetElementType();
			}
			return (int[])dims.ToArray(typeof(int));
		}

		/// <summary>
		/// Each wrapper is inserted at the front, so for a by-ref int[] the result is {1, IS_REF}.
		/// </summary>
		public static Operations GetOperations(Type t)
		{
			Operations ops = new Operations();
			while (t.IsByRef || t.IsArray || t.IsPointer)
			{
				if (t.IsByRef) {
					ops.AddReference();
				} else if (t.IsPointer) {
					ops.AddPointer();
				} else if (t.IsArray) {
					ops.AddArray(t.GetArrayRank());
				}
				t = t.GetElementType();
			}
			return ops;
		}

		/// <summary>
		/// A pointer ends the count, so int*[] gives 1.
		/// </summary>
		public static int GetArrayDim(Type t)
		{
			//
			// find out how many arrays of indirection we have
			//
			int arrayDim	= 0;
			if (t.IsByRef)
				t = t.GetElementType();
			while(t.IsArray) 
			{
				arrayDim++;
				t = t.GetElementType();
			}
			return arrayDim;
		}

		public static string CanonicalFullName(Type t) 
		{
			string fullName = t.FullName;
			return fullName;
		}

		/// <summary>
		/// Removes the first bracketed group after the backtick, so "Foo`1[T]" becomes "Foo`1".
		/// Names whose group opens with "[[" are left unchanged, as is an empty "[]".
		/// </summary>
		public static string StripGeneric(string name)
		{
			int index = name.IndexOf('`');
			if (index != -1) {
				int left = name.IndexOf('[', index);
				if (left != -1) {
					int genericLeft = name.IndexOf ("[[", left);
					if (genericLeft != left) {
						//dealing with trailing generic class names
						//generic parms don't appear as part of the
						//id for a trailing generic class
						int right = name.IndexOf (']', left);
						if (right != left+1) {
							string result = name.Substring (0, left);
							result += name.Substring(right+1);
							name = result;
						}
					}
				}
			}
			
			return name;
		}


		public static bool IsPersistentType(System.Type type) {
			return GetPersistentAttribute(type) != null;
		}

		/// <summary>
		/// A null type yields null, so IsPersistentType(null) is false.
		/// </summary>
		public static PersistentAttribute GetPersistentAttribute(System.Type type) {
			if (type == null) {
				return null;
			}
            PersistentAttribute result = (PersistentAttribute)System.Attribute.GetCustomAttribute((MemberInfo)type, typeof(PersistentAttribute));
            
			return result;
		}
	}

	/// <summary>
	/// Array ranks are stored as positive numbers and by-ref and pointer as negative markers, so
	/// the two kinds never collide.
	/// </summary>
	public sealed class Operations : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList ops = new System.Collections.ArrayList();
		public const int IS_REF = -1;
		public const int IS_PTR = -2;

		public System.Collections.IEnumerator GetEnumerator() 
		{
			return ops.GetEnumerator();
		}

		/// <summary>
		/// True when this list matches the last entries of other; {1} is a suffix of {2, 1}, and an
		/// empty list is a suffix of any list.
		/// </summary>
		public bool IsSuffixOf(Operations other)
		{
			int diff = other.ops.Count - ops.Count;
			if (diff < 0)
				return false;
			for (int i = 0 ; i < ops.Count ; i++)
			{
				if (!other.ops[diff+i].Equals(ops[i])) 
					return false;
			}
			return true;
		}

		public void AddArray (int dim)
		{
			ops.Insert(0, dim);
		}

		public void AddReference()
		{
			ops.Insert(0, IS_REF);
		}

		public void AddPointer()
		{
			ops.Insert(0, IS_PTR);
		}
	}
}
