using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// One connection property a driver asks for in Driver.getPropertyInfo: its name, the value it
	/// has now and, where the driver knows them, the values it may take.
	/// </summary>
	public class DriverPropertyInfo
	{
		public String name;
		public String description = null;
		public bool required = false;
		public String value;
		public String[] choices = null;

		public DriverPropertyInfo(String name, String value)
		{
			this.name = name;
			this.value = value;
		}
	}
}
