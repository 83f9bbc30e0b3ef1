namespace OpenAccess.SPI
{
	/// <summary>
	/// Takes the key/value settings of a backend configuration, one section at a time
	/// (<see cref="OpenAccess.Config.ConfigManager.SetConfigurationSectionToBackend"/>).
	/// sectionNames holds pairs of element name and id of the enclosing sections.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IConfigBackendAdapter
	{
		void SetConfigSection(string[] keys, string[] values, string[] sectionNames);
	}
}
