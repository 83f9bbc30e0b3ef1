/*
 * Declares the callbacks that OfflineStateManager.FillNewObject and BeginFillFields receive
 * through their ObjectRepositoryMerger parameter.
 */
#pragma warning disable 1591

namespace com.valvirel.spi
{
    [com.ms.vjsharp.cor.JavaInterface]
    [System.CLSCompliant(false)]
    public interface ObjectRepositoryMerger
    {

        object getAssociatedObject(OpenAccess.SPI.dataobjects.PersistenceCapable offline);

        int[] getSlotNums(ClassMetaData cmd, OpenAccess.SPI.dataobjects.PersistenceCapable pc);

        object copyBackElement(object x);

    }
}
