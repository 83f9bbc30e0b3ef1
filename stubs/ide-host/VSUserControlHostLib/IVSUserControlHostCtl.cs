// Stands in for VSUserControlHostLib, the IDE-side ActiveX control that shows a .NET user control
// inside a tool window, which no package registry serves. Built into the add-in assembly; the host
// stand-in (stubs/ide-host/Host) implements it.
using System;

namespace VSUserControlHostLib
{
	/// <summary>The tool window's content: it creates and shows the named user control.</summary>
	public interface IVSUserControlHostCtl
	{
		/// <summary>Creates the control of class className from the assembly file and shows it; returns the control.</summary>
		object HostUserControl(string assemblyPath, string className);
	}
}
