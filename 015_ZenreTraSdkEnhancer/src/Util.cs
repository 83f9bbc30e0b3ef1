using System;
using System.Reflection;
using System.Collections;
using System.Diagnostics.SymbolStore;

using SST = System.Threading;
/// <summary>    
///     This class contains static helper methods for type analysis.
/// </summary>
namespace ZenreTra.Sdk.Enhancer {

	// all the static methods we use internally for type analysis and activation

	public class Util {

		// General utility methods
        private Util()
        {
        }

        public static bool CheckNonPrimitiveType(Type t)
        {
            if (t.FullName == typeof(System.Int32).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Int16).FullName)
            {return false;}
            else if (t.FullName == typeof(System.SByte).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Int64).FullName)
            {return false;}
            else if (t.FullName == typeof(System.UInt32).FullName)
            {return false;}
            else if (t.FullName == typeof(System.UInt16).FullName)
            {return false;}
            else if (t.FullName == typeof(System.UInt64).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Byte).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Double).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Single).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Char).FullName)
            {return false;}
            else if (t.FullName == typeof(System.Boolean).FullName)
            { return false; }
            return true;
        }

        public static bool CheckNonBuiltInValueType(Type t)
        {
            return CheckNonPrimitiveType(t)
                && t != typeof(DateTime)
                && t != typeof(Decimal);
        }

		// This is meant for generating the type name of a generic type instantiation
		// (the TypeBuilderInstantiation - we have to be careful to avoid writing this to disk,
		// because it's not resolvable by the CLR loader
		// as far as the typebuilder knows, the generic type uses
		// a toplevel (invalid) data representation)
		private static string GetNameFromToString(Type t)
		{
			String s = t.ToString();
			if (s == null || s == "")
				throw new Exception("impossible to get type name");
			// the TypeBuilder currently does not create a correct representation
			// of a generic instantiation, we have to do it ourselves

            Type et = Util.GetElementType(t);
            if (et.IsGenericType)
			{
                Type[] gen_args = et.GetGenericArguments();
				// Only the first argument is checked, so a partly closed instantiation is treated
				// as fully closed.
				if (!gen_args[0].IsGenericParameter) // not an open type
				{
					// insert [(type, assembly: version,...)] after `n[ for the typarams
					// to resolve the ambiguity we could alternatively omit version, culture, etc
					// as long as the type name is unique

					// I'm sure that doesn't work well in general, but seems to work for our
					// simple cases
                    int idx = s.IndexOf('`');
                    int opening = s.IndexOf('[', idx);
                    int closing = s.IndexOf(']', opening);
                    String first = s.Substring(0, opening + 1);
                    String last = s.Substring(closing);
					String middle = "";
					int i;
					// Every argument except the last is followed by a comma; the last is added
					// after the loop.
					for (i = 0; i < gen_args.Length - 1; i++)
						middle += "[" + gen_args[i] + ", " + gen_args[i].Assembly.FullName + "],";
					middle += "[" + gen_args[gen_args.Length - 1] + ", " + gen_args[gen_args.Length - 1].Assembly.FullName + "]";
					s = first + middle + last;
				}

			}
			return s;
		}

		public static bool IsOpenGenericType(Type t)
		{
			// A type with no generic arguments counts as open, because the loop never finds a
			// closed argument.
			Type[] gen_args = t.GetGenericArguments();
			for (int i = 0; i < gen_args.Length; i++)
			if (!gen_args[i].IsGenericParameter)
				return false;
			return true;
		}

		// get the non-array element type
		public static Type GetElementType(Type t)
		{
			Type et = t;
            // Strips array, pointer and by-ref layers in any mix, so int*[]& gives int.
            while (et.IsArray
                || et.IsPointer
                || et.IsByRef)
                et = et.GetElementType();
			return et;
		}

		// this gets an ArrayList with array dimensions in increasing order
		public static int[] GetArrayDimensions(Type t)
		{
			ArrayList dims = new ArrayList();	    
            // Only one outer by-ref layer is removed, and counting stops at the first non-array,
            // such as a pointer.
            if (t.IsByRef)
				t = t.GetElementType();    
    
		    while (t.IsArray)
			{
				// Inserting at the front leaves the innermost array rank first: int[,][] gives {1,
				// 2}.
				dims.Insert(0, t.GetArrayRank());		// sizes of referenced type
				t = t.GetElementType();
		    }
            return (int[])dims.ToArray(typeof(int));
		}

		// this gets Operations containing all array dims and references
		public static Operations GetOperations(Type t)
		{
			Operations ops = new Operations ();

            // Layers are read outermost first and each Add inserts at the front, so the innermost
            // layer ends up first.
            while (t.IsByRef || t.IsArray || t.IsPointer)
			{
				if (t.IsByRef)
					ops.AddReference ();
				else if (t.IsPointer)
					ops.AddPointer ();
				else
					ops.AddArray (t.GetArrayRank());

				t = t.GetElementType ();
		    }

            return ops;
		}

        // this gets the number of array dimensions
        public static int GetArrayDim(Type t)
        {
            int dims = 0;

            if (t.IsByRef)
                t = t.GetElementType();

            while (t.IsArray)
            {
                dims++;
                t = t.GetElementType();
            }

            return dims;
        }

        /// <summary>
        /// Returns FullName, or a rebuilt name when FullName is null, and throws if the backtick in
        /// the name disagrees with whether the element type is generic.
        /// </summary>
        public static string CanonicalFullName(Type t)
        {
            String tn = t.FullName;
            if (tn == null)
            {
                tn = GetNameFromToString(t);
            }

            Type et = Util.GetElementType(t);
            bool eg = et.IsGenericType;
            int gen = tn.IndexOf('`');
            if (gen == -1)
            {
                if (eg)
                    throw new Exception("assertion failed: wrong type name found");
            }

            if (gen != -1 && !eg)
                throw new Exception("assertion failed: inconsistent generic detection: " + t);

            return tn;
        }

        // we don't want to store all the parameters of a generic
        // as it's specific for one instantiation
        // we can't have an efficient runtime type factory if every instantiation
        // of a type has to have its own metadata. It doesn't change anything,
        // but is a lot less code
        public static String StripGeneric(String name)
        {
            // remove all array stuff in there
            int tag = name.IndexOf('`');
            if (tag != -1)
            {
                int start_args = name.IndexOf('[', tag);
                if (start_args != -1)
                {
                    // Assembly-qualified arguments begin with "[[" at the first bracket and are
                    // kept as they are.
                    int first = name.IndexOf("[[", start_args);
                    // just cut the array args - first==start_args means assembly qualified args
                    if (first != start_args)
                    {
                        int last = name.IndexOf(']', start_args);
                        // An empty pair "[]" directly after the arity is an array suffix rather
                        // than arguments, so it is kept.
                        if (last != start_args + 1)
                        {
                            // "Foo`1[System.Int32][]" becomes "Foo`1[]": only the first bracket
                            // group is cut.
                            String ret = name.Substring(0, start_args);
                            ret += name.Substring(last + 1);
                            name = ret;
                        }
                    }
                }
            }

            return name;
        }

        public static bool IsPersistentType(Type type)
        {
            return !(GetPersistentAttribute(type) == null);
        }

        public static OpenAccess.PersistentAttribute GetPersistentAttribute(Type type)
        {
            if (type == null)
                return null;

            // Attribute lookup on a TypeBuilderInstantiation cannot be done, so such types are
            // treated as not persistent.
            if (type.GetType().FullName.Equals("System.Reflection.Emit.TypeBuilderInstantiation"))
                return null;

            OpenAccess.PersistentAttribute pca = (OpenAccess.PersistentAttribute)Attribute.GetCustomAttribute(type, typeof(OpenAccess.PersistentAttribute));
            return pca;
        }
	}

	/// <summary>
	/// List of layers, innermost first; an array rank is stored as a positive number and by-ref and
	/// pointer as the negative markers.
	/// </summary>
	public sealed class Operations : System.Collections.IEnumerable
	{
  		ArrayList ops = new ArrayList ();

		public IEnumerator GetEnumerator ()
		{
			return ops.GetEnumerator ();
		}

		public bool IsSuffixOf (Operations other)
		{
			// Compares this list with the end of other, which holds the outermost layers since
			// entries are ordered innermost first.
			int offs = other.ops.Count - ops.Count;
			if (offs < 0)
				return false;

			for (int i = 0; i < ops.Count; i++)
				if (!other.ops [offs + i].Equals (ops [i]))
					return false;

			return true;
		}		
  	
		public void AddArray (int dim)
		{
			ops.Insert (0, dim);
		}
		public void AddReference ()
		{
			ops.Insert (0, IS_REF);
		}
		public void AddPointer ()
		{
			ops.Insert (0, IS_PTR);
		}

		// stuff for array and type flattening
		public const int IS_REF = -1;
		public const int IS_PTR = -2;
	}
}
