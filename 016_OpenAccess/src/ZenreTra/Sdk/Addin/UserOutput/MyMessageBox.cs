using System;
using System.Windows.Forms;
using EnvDTE;

namespace ZenreTra.Sdk.Addin.UserOutput
{
	/// <summary>
	/// The add-in's message boxes, owned by the host's main window so they stay in front of it.
	/// </summary>
	internal class MyMessageBox
	{
		private static _DTE applicationObject;
		private const string caption = "OpenAccess";

		public static void SetApplicationObject(_DTE _applicationObject)
		{
			applicationObject = _applicationObject;
		}

		/// <summary>
		/// The host's main window as owner of the box; none when the host has no window handle
		/// to give.
		/// </summary>
		private static IWin32Window GetOwner()
		{
			try
			{
				if (applicationObject != null)
				{
					IntPtr hwnd = applicationObject.MainWindow.HWnd;
					if (hwnd != IntPtr.Zero)
					{
						NativeWindow owner = new NativeWindow();
						owner.AssignHandle(hwnd);
						return owner;
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>Something the user did or left undone: he can put it right himself.</summary>
		public static void UserError(string message)
		{
			MessageBox.Show(GetOwner(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void Information(string message)
		{
			MessageBox.Show(GetOwner(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>A failure the user cannot put right; the exception goes to the trace as well.</summary>
		public static void UnexpectedError(string message, Exception e)
		{
			if (e != null)
			{
				System.Diagnostics.Trace.WriteLine(">OpenAccess unexpected error: " + e.ToString());
			}
			MessageBox.Show(GetOwner(), "An unexpected error occurred:\n" + message, caption,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shown when a class view command finds no code element to work on.
		/// </summary>
		public static void AddinManager()
		{
			Information("Please select a class, structure or field in the Class View first.");
		}
	}
}
