namespace com.valvirel.core.jdo.tools.workbench.model
{
	/// <summary>
	/// Marker for all workbench listeners kept in an MdEventListenerList; the list hands them out
	/// by their listener interface (MdChangeListener, MdClassChangeListener, ...).
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface]
	public interface MdEventListener
	{
	}
}
