using System;
using EnvDTE;
using System.Windows.Forms;

using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.VSAddin;

namespace ZenreTra.Sdk.Addin.Core
{
	/// <summary>
	/// VS.NET AddIn integration based on:
	/// http://msdn.microsoft.com/en-us/library/ms195316.aspx.
	/// </summary>
	internal class ClassViewAddin
	{
		private static _DTE applicationObject;

		public ClassViewAddin()
		{
		}
		public static void SetApplicationObject(_DTE _applicationObject)
		{
			applicationObject = _applicationObject;
		}
		public static _DTE GetApplicationObject()
		{
			return applicationObject;
		}
		/// <summary>
		/// Returns null when no solution is loaded; otherwise the project is the active one, or the
		/// other project where the keyword was found.
		/// </summary>
		internal static VSMetadata GetSelectedElement()
		{
			VSMetadata metadata = null;

			VASolution solution = BaseAddin.TheAddin.Solution;
			if (solution != null)
			{
				metadata = new VSMetadata();
				metadata.Project = solution.GetActiveProject();
				metadata.DteCodeElement = GetSelectedCodeElement(metadata);
			}
			return metadata;
		}

		internal static CodeElement GetSelectedCodeElement(VSMetadata metadata)
		{
			CodeElement selection = null;
			// Only the two language GUIDs below are handled; any other project language returns
			// null.
			switch (metadata.Project.GetLanguageOfProject())
			{
				// C#
				case "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}":
				// Visual Basic
				case "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}":
					selection = GetVBJSharpClassViewStatus(metadata);
					break;
			}

			return selection;
		}

		private static CodeElement GetVBJSharpClassViewStatus(VSMetadata metadata)
		{
			ContextAttributes cas = null;
			string keyword = "";
			VSCodeElement csEl = null;
			Window win;
			try
			{
				// http://msdn2.microsoft.com/en-us/library/envdte.window.contextattributes.aspx
				// This extensbility API is limited to its own classview, so other windows won't add
				// anything here...
				win = applicationObject.Windows.Item("{C9C0AE26-AA77-11D2-B3F0-0000F87570EE}");
				cas = win.ContextAttributes;
			}
			catch (Exception)
			{
			}
			// If the class view window or its context attributes could not be read, keyword stays
			// empty and the lookups below run with "".
			if (cas != null)
			{
				foreach (ContextAttribute ca in cas)
				{
					if (ca.Name == "Keyword")
					{
						// If several attributes are named "Keyword", the last one's first value is
						// used.
						object[] objs = (object[])ca.Values;
						keyword = (string)objs[0];
					}
				}
			}

			// Now... the big nasty! C# and (to some extent) Java support namespaces, making it possible
			// for me to have naming collisions between code elements in different projects. Bad for 
			// Mutater since I need to map CodeElement as well as a future library entry back to the 
			// project it was designed to integrate with.
			// Check presence of request code element in current (active) project...
			csEl = metadata.Project.GetCodeElement(keyword);

			// ...and if it's not there, look in the other projects.
			if (csEl == null)
			{
				// Outside loop. Bad code, but works until I can redesign this lib with GetSelectedElement() in mind.
				// http://msdn2.microsoft.com/en-us/library/envdte.language_members.aspx
				// http://msdn2.microsoft.com/en-us/library/envdte.solution.projects.aspx
				Projects projects = applicationObject.Solution.Projects;

				VASolution solution = BaseAddin.TheAddin.Solution;
				// This will be triggered when I find the 2nd hit.
				// I.e. I can accept 1 hit since the active project will name itself once.
				string projNameMultipleHits = null;
				int projNoHits = 0;
				VAProject activeProject = metadata.Project;
				foreach (EnvDTE.Project prj in projects)
				{
					VAProject curProject = solution.GetProject(prj);
					// The active project was already searched with the same keyword, so skipping
					// it keeps it from being counted as a hit here.
					if (curProject == activeProject)
						continue;

					VSCodeElement vsc = curProject.GetCodeElement(keyword);
					if (vsc != null)
					{
						metadata.Project = curProject;
						csEl = vsc;
						// Any other kind is taken at once; classes and variables are counted as hits.
						if (csEl.DteCodeElement.Kind != vsCMElement.vsCMElementClass &&
							csEl.DteCodeElement.Kind != vsCMElement.vsCMElementVariable)
						{
							// A non-class, non-variable match ends the search at once and is not
							// counted, so it can never trigger the multiple-projects error.
							break;
						}

						// projNameMultipleHits starts as null, and concatenating null yields just
						// the name, so the list builds one "name\n" per counted hit.
						projNameMultipleHits += curProject.Name + "\n";
						projNoHits++;
					}
				}

				// Only class or variable hits are counted, and a hit in a later project overwrites
				// metadata.Project and csEl, so without this check the last such match would win
				// silently. With two matches, projNoHits is 2 and both project names go into the
				// error.
				if (projNoHits > 1)
				{
					AddinException validationException = new AddinException();
					validationException.Add(AddinException.ErrorCode.ErrorSameCodeElementInMultipleProjects,
						projNameMultipleHits);
					throw validationException;
				}
			}

			// The lookup found nothing in any project.
			if (csEl == null) return null;
			return csEl.DteCodeElement;
		}

		private static CodeElement GetCppCSharpClassViewStatus(VSMetadata metadata)
		{
			CodeElement selection = null;
			SelectionContainer sc = applicationObject.DTE.SelectedItems.SelectionContainer;
			try
			{
				object o = sc.Item(1);
				selection = (CodeElement)o;
			}
			catch (NullReferenceException)
			{
			}
			catch (InvalidCastException)
			{
			}
			catch (ArgumentException)
			{
			}
			return selection;
		}
	}
}
