/*
 * Declares an MdEventListener that receives an MdChangeEvent through metaDataChanged. The
 * JavaInterfaces attribute records that parent interface for Java callers.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/model/MdEventListener;")]
	public interface MdChangeListener : com.valvirel.core.jdo.tools.workbench.model.MdEventListener
	{
		
		void  metaDataChanged(com.valvirel.core.jdo.tools.workbench.model.MdChangeEvent e);
		
		
	}
	
}
