#pragma warning disable 1591

namespace com.valvirel.spi
{
    /// <summary>
    /// Persistent types expose only a name lookup through this contract.
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterface]
    [System.CLSCompliant(false)]
    public interface TypeMetaData
    {
        /**
         * Get the name of type described by this TypeMetaData. This method
         * is diabled in release mode wihtout tracing etc. Probably not needed
         * in production. Do not call this method because it is very expensive.
         */
        System.String _getName();
    }
}
