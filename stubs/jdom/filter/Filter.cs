// Stand-in for JDOM (org.jdom.filter.Filter), the Java XML object model, which no registry
// serves for .NET.
namespace org.jdom.filter
{
	/// <summary>Selects content nodes (for getContent and removeContent).</summary>
	public interface Filter
	{
		bool matches(object obj);
	}
}
