using System;
using EnvDTE;

using ZenreTra.Sdk.Addin.Core;

namespace ZenreTra.Sdk.Addin.Utility
{
	/// <summary>
	/// Tells the tool window when the selection in the class view (or elsewhere in the host)
	/// changes, so it shows the selected element.
	/// </summary>
	internal class ClassViewHooks
	{
		internal delegate void HookDelegate();

		public event HookDelegate RefreshWindow;

		private SelectionEvents selectionEvents;
		private _dispSelectionEvents_OnChangeEventHandler onChange;

		public void Install()
		{
			_DTE dte = ClassViewAddin.GetApplicationObject();
			if (dte == null || selectionEvents != null)
				return;
			// The events object is kept for as long as the hook is installed, else the host stops
			// raising its events.
			selectionEvents = dte.Events.SelectionEvents;
			onChange = new _dispSelectionEvents_OnChangeEventHandler(OnSelectionChange);
			selectionEvents.OnChange += onChange;
		}

		public void Uninstall()
		{
			if (selectionEvents != null)
			{
				selectionEvents.OnChange -= onChange;
				selectionEvents = null;
				onChange = null;
			}
		}

		private void OnSelectionChange()
		{
			if (RefreshWindow != null)
				RefreshWindow();
		}
	}
}
