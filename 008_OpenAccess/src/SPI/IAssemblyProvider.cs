using System.Reflection;

namespace OpenAccess.SPI
{
	/// <summary>
	/// Loads an assembly by name; null when it cannot be found.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IAssemblyProvider
	{
		Assembly Load(string assemblyName);
	}
}
