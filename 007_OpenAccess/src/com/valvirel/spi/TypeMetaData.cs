/*
 * Declares an interface with one member that returns a name string.
 */
namespace com.valvirel.spi {
    using System;
    
    
    [System.CLSCompliant(false)]
    [com.ms.vjsharp.cor.JavaInterface()]
    public interface TypeMetaData {
        
        string _getName();
    }
}
