using System;

namespace ZenreTra.Sdk.Addin.VSAddin
{
	/// <summary>
	/// Describes one command of the add-in: the menus it is shown in (a bit set of the BaseAddin
	/// menu ids), its name and caption, and the handlers QueryStatus and Exec call for it.
	/// </summary>
	internal class MenuDesc
	{
		/// <summary>bit set of the menu ids (mainMenuId, solnExplMenuId ...) this entry is added to</summary>
		internal int menuid;
		/// <summary>command name without the add-in prefix</summary>
		internal string name;
		internal string buttonText;
		internal string tooltip;
		internal CommandQueryHandler queryHandler;
		internal CommandExecHandler execHandler;

		internal MenuDesc(int _menuid, string _name, string _buttonText, string _tooltip,
			CommandQueryHandler _queryHandler, CommandExecHandler _execHandler)
		{
			menuid = _menuid;
			name = _name;
			buttonText = _buttonText;
			tooltip = _tooltip;
			queryHandler = _queryHandler;
			execHandler = _execHandler;
		}
	}
}
