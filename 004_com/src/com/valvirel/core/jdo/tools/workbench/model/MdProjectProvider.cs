/*
 * Declares a single accessor that returns an MdProject.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface MdProjectProvider
	{
		
		com.valvirel.core.jdo.tools.workbench.model.MdProject getMdProject();
		
		
	}
	
}
