using System;

namespace com.valvirel.core.server
{
	/// <summary>
	/// A configurable property of the server, with its value and its sub properties.
	/// </summary>
	[Serializable]
	public class PropertyInfo
	{
		public PropertyInfo()
		{
		}
	}
}
