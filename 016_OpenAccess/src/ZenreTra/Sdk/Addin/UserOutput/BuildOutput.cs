using System;
using EnvDTE;
using EnvDTE80;

namespace ZenreTra.Sdk.Addin.UserOutput
{
	/// <summary>
	/// The add-in's pane in the host's output window. Messages about a build also go to the task
	/// list, so the user finds them next to the compiler's errors.
	/// </summary>
	internal class BuildOutput
	{
		private OutputWindowPane outputWindowPane;
		private string paneName;
		private DTE2 applicationObject;

		internal BuildOutput(DTE2 _applicationObject, string _paneName)
		{
			applicationObject = _applicationObject;
			paneName = _paneName;
		}

		/// <summary>
		/// The pane is looked up, or created, on first use, so a host that shows no output window
		/// yet gets one only when there is something to say.
		/// </summary>
		private OutputWindowPane GetPane()
		{
			if (outputWindowPane == null)
			{
				OutputWindow outputWindow = (OutputWindow)applicationObject.Windows.Item(Constants.vsWindowKindOutput).Object;
				OutputWindowPanes panes = outputWindow.OutputWindowPanes;
				foreach (OutputWindowPane pane in panes)
				{
					if (pane.Name == paneName)
					{
						outputWindowPane = pane;
						break;
					}
				}
				if (outputWindowPane == null)
				{
					outputWindowPane = panes.Add(paneName);
				}
			}
			return outputWindowPane;
		}

		public void WriteOutputWindow(string message)
		{
			GetPane().OutputString(message + Environment.NewLine);
		}

		/// <summary>
		/// Writes the message only when the project asks for output at all: level 0 keeps the
		/// pane quiet.
		/// </summary>
		public void WriteOutputWindow(string message, int verboseLevel)
		{
			if (verboseLevel > 0)
			{
				WriteOutputWindow(message);
			}
		}

		/// <summary>Writes the message to the pane and lists it as an error in the task list.</summary>
		public void WriteOutputWindowAndTaskList(string message)
		{
			GetPane().OutputTaskItemString(message + Environment.NewLine,
				vsTaskPriority.vsTaskPriorityHigh, vsTaskCategories.vsTaskCategoryBuildCompile,
				vsTaskIcon.vsTaskIconCompile, String.Empty, 0, message, true);
		}

		/// <summary>Lets go of the pane; the pane itself stays in the host's output window.</summary>
		public void Deinit()
		{
			outputWindowPane = null;
			applicationObject = null;
		}
	}
}
