/*
 * Translates a .NET type's full name into a Java-style type name, working on strings only.
 * Nullable types, recognised by their assembly-qualified generic name, map mostly to Java wrapper
 * classes. Plain System types map to Java primitives or library classes, and every name not
 * matched is returned unchanged.
 */
namespace OpenAccess.RT
{
  using System;

  using odbc =  OpenAccess.Reflect;

  using java.sql;
  using java.math;


  public class TypeMapper {

    public static string GetJavaTypeName(string dotNetTypeName) {
      // The prefix test routes Nullable names into their own branch; a Nullable of an unlisted
      // type, such as Guid, matches none of the inner tests and falls through to return the input
      // unchanged.
      if (dotNetTypeName.StartsWith("System.Null")) {
        // The trailing comma ends the element type name in the assembly-qualified form, so
        // System.Int32 is matched exactly and not as the prefix of a longer name.
        if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Int32,")) {
          return "java.lang.Integer";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.UInt32,")) {
          // Nullable uint, ushort and byte keep a C#-style name, while Nullable UInt64 maps to
          // java.lang.Long like Int64.
          return "System.Nullable<uint>";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Int16,")) {
          return "java.lang.Short";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.UInt16,")) {
          return "System.Nullable<ushort>";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Int64,")) {
          return "java.lang.Long";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.UInt64,")) {
          return "java.lang.Long";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Byte,")) {
          return "System.Nullable<byte>";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.SByte,")) {
          return "java.lang.Byte";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Char,")) {
          return "java.lang.Character";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Boolean,")) {
          return "java.lang.Boolean";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Single,")) {
          return "java.lang.Float";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Double,")) {
          return "java.lang.Double";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.Decimal,")) {
          return "java.lang.String";
        } else if (dotNetTypeName.StartsWith("System.Nullable`1[[System.DateTime,")) {
          return "java.util.Date";
        }
      }
      else if (dotNetTypeName.StartsWith("System.")) {


        // Exact comparisons here; System types not listed, for example System.Byte, System.UInt32
        // or System.Guid, are returned unchanged. Decimal maps to java.lang.String both here and
        // in the Nullable branch.
        if (dotNetTypeName.Equals("System.String")) {
          return "java.lang.String";
        }
        if (dotNetTypeName.Equals("System.Decimal")) {
          return "java.lang.String";
        }
        if (dotNetTypeName.Equals("System.SByte")) {
          return "byte";
        }
        if (dotNetTypeName.Equals("System.Int16")) {
          return "short";
        }
        if (dotNetTypeName.Equals("System.Int32")) {
          return "int";
        }
        if (dotNetTypeName.Equals("System.Int64")) {
          return "long";
        }
        if (dotNetTypeName.Equals("System.Single")) {
          return "float";
        }
        if (dotNetTypeName.Equals("System.Double")) {
          return "double";
        }
        if (dotNetTypeName.Equals("System.Char")) {
          return "char";
        }
        if (dotNetTypeName.Equals("System.Boolean")) {
          return "boolean";
        }
        if (dotNetTypeName.Equals("System.DateTime")) {
          return "java.util.Date";
        }
      }
      return dotNetTypeName;
    }

  }
}
