/*
 * Holds one public, writable Int32 field and renders it as decimal text through
 * java.lang.Integer.toString.
 */
namespace com.valvirel.core.jdbc {

using System.Runtime.CompilerServices;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;

public class MutableInt {
    public System.Int32 value;

    public override System.String ToString() {
        return java.lang.Integer.toString(this.value);
    }
}
}
