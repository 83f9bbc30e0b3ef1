/*
 * Declares an MdEventListener that receives an MdProjectEvent through projectChanged. The
 * JavaInterfaces attribute records that parent interface for Java callers.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/model/MdEventListener;")]
	public interface MdProjectListener : com.valvirel.core.jdo.tools.workbench.model.MdEventListener
	{
		
		void  projectChanged(com.valvirel.core.jdo.tools.workbench.model.MdProjectEvent ev);
		
		
	}
	
}
