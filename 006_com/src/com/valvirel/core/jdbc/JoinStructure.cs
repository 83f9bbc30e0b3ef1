/*
 * Declares an empty public class with no state and only a parameterless constructor.
 */
namespace com.valvirel.core.jdbc {

using System.Runtime.CompilerServices;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;

public class JoinStructure {

    public JoinStructure(
        ) : base()
    {
    }
}
}
