using System;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.AddinUserControls
{
	/// <summary>The control shown in the add-in's tool window.</summary>
	internal interface IAddinUserControl
	{
		/// <summary>Shows the element selected in the host; null when no solution is open.</summary>
		void ActivateUserControl(VSMetadata metadata);

		/// <summary>Forgets what was shown, so the next activation reads everything again.</summary>
		void ResetUserControl();

		/// <summary>Shows a message in place of an element.</summary>
		void ShowMessage(string message);
	}

	/// <summary>
	/// Keeps the tool window's control (which registers itself when the tool window creates it)
	/// showing the host's selection.
	/// </summary>
	internal class AddinUserControlManager
	{
		private static IAddinUserControl userControl;

		internal static void SetUserControl(IAddinUserControl control)
		{
			userControl = control;
		}

		/// <summary>Shows the element selected in the host in the tool window.</summary>
		public static void ActivateUserControl()
		{
			if (userControl == null)
				return;
			try
			{
				userControl.ActivateUserControl(ClassViewAddin.GetSelectedElement());
			}
			catch (AddinException ex)
			{
				userControl.ShowMessage(ex.Message + ex.SuggestedFix);
			}
		}

		public static void ResetToolWindow()
		{
			if (userControl != null)
				userControl.ResetUserControl();
		}
	}
}
