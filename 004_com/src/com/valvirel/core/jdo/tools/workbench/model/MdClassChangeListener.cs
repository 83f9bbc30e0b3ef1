/*
 * Declares an MdEventListener that receives an MdClassChangeEvent through fieldChanged. The
 * JavaInterfaces attribute records that parent interface for Java callers.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/model/MdEventListener;")]
	public interface MdClassChangeListener : com.valvirel.core.jdo.tools.workbench.model.MdEventListener
	{
		
		void  fieldChanged(com.valvirel.core.jdo.tools.workbench.model.MdClassChangeEvent e);
		
		
	}
	
}
