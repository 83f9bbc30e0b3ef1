/*
 * Declares an MdEventListener that receives an MdDsTypeChangedEvent through dataStoreTypeChanged.
 * The JavaInterfaces attribute records that parent interface for Java callers.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/model/MdEventListener;")]
	public interface MdDsTypeChangedListener : com.valvirel.core.jdo.tools.workbench.model.MdEventListener
	{
		
		void  dataStoreTypeChanged(com.valvirel.core.jdo.tools.workbench.model.MdDsTypeChangedEvent @event);
		
		
	}
	
}
