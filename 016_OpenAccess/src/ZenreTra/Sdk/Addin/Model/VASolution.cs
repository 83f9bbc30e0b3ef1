/*
 * Keeps one shared solution model over the EnvDTE automation object, along with a cache of
 * VAProject wrappers for its projects. Whichever GetSolution overload runs first builds the
 * instance: it hooks the solution events and runs SolutionOpened to capture the current Solution
 * and start an empty cache, and Release unhooks and drops it. GetProject checks the cache first;
 * on a miss it walks the DTE project tree through GetDTEProject and its recursive helpers, then
 * initialises and caches the new wrapper. The type searches resolve each DTE project through
 * GetProject and hand the search to that VAProject, mostly trying the active project before the
 * rest.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;

namespace ZenreTra.Sdk.Addin.Model
{
	using ZenreTra.Sdk.Addin.VSAddin;
	using ZenreTra.Sdk.Addin.Core;
	using System.Diagnostics;

	/// <summary>
	/// Summary description for Solution.
	/// </summary>
	internal class VASolution
	{
		/// <summary>
		/// Shared instance. The first GetSolution call decides whether it is built from an add-in
		/// or a DTE object, and later calls return it unchanged whatever argument they pass.
		/// </summary>
		private static VASolution cachedSolution;

		private BaseAddin vsaddin;
		private _DTE applicationObject;
		private Solution dteSolution;
		private SolutionEvents solutionEvents;
		/// <summary>
		/// Wrappers added here are Init'ed first and Deinit'ed on removal or clearing. The list is
		/// replaced by an empty one when a solution opens or is about to close, so it is not null
		/// after construction.
		/// </summary>
		private ArrayList vsProjects;

		internal static VASolution GetSolution(BaseAddin addin)
		{
			if (cachedSolution == null)
			{
				cachedSolution = new VASolution(addin, null);
			}
			return cachedSolution;
		}

		internal static VASolution GetSolution(_DTE applicationObject)
		{
			if (cachedSolution == null)
			{
				cachedSolution = new VASolution(null, applicationObject);
			}
			return cachedSolution;
		}

		/// <summary>
		/// An explicit dte wins. With a null dte the add-in's ApplicationObject is read, so a null
		/// dte needs a non-null addin or this throws NullReferenceException.
		/// </summary>
		internal VASolution(BaseAddin addin, _DTE dte)
		{
			vsaddin = addin;
			if (dte != null)
			{
				applicationObject = dte;
			}
			else
			{
				applicationObject = addin.ApplicationObject;
			}
			// this is strange, event handler need to be stored for lifetime of object,
			// otherwise they are no longer triggered.
			solutionEvents = applicationObject.Events.SolutionEvents;
			solutionEvents.Opened += new _dispSolutionEvents_OpenedEventHandler(SolutionOpened);
			solutionEvents.BeforeClosing += new _dispSolutionEvents_BeforeClosingEventHandler(SolutionBeforeClosing);
			solutionEvents.AfterClosing += new _dispSolutionEvents_AfterClosingEventHandler(SolutionAfterClosing);
			solutionEvents.ProjectAdded += new _dispSolutionEvents_ProjectAddedEventHandler(ProjectAdded);
			solutionEvents.ProjectRemoved += new _dispSolutionEvents_ProjectRemovedEventHandler(ProjectRemoved);
			solutionEvents.ProjectRenamed += new _dispSolutionEvents_ProjectRenamedEventHandler(ProjectRenamed);

			// Runs the open handler directly so that the solution already loaded when the model is
			// built is captured.
			SolutionOpened();
		}

		/// <summary>
		/// Takes the cached instance's handlers off the solution events and drops it; the add-in's
		/// unload (BaseAddin.Deinit) calls it, and the next GetSolution hooks up a new one.
		/// </summary>
		internal static void Release()
		{
			if (cachedSolution == null) return;
			SolutionEvents events = cachedSolution.solutionEvents;
			// Each removal builds a new delegate over the same instance and method, which delegate
			// equality matches to the one added in the constructor.
			events.Opened -= new _dispSolutionEvents_OpenedEventHandler(cachedSolution.SolutionOpened);
			events.BeforeClosing -= new _dispSolutionEvents_BeforeClosingEventHandler(cachedSolution.SolutionBeforeClosing);
			events.AfterClosing -= new _dispSolutionEvents_AfterClosingEventHandler(cachedSolution.SolutionAfterClosing);
			events.ProjectAdded -= new _dispSolutionEvents_ProjectAddedEventHandler(cachedSolution.ProjectAdded);
			events.ProjectRemoved -= new _dispSolutionEvents_ProjectRemovedEventHandler(cachedSolution.ProjectRemoved);
			events.ProjectRenamed -= new _dispSolutionEvents_ProjectRenamedEventHandler(cachedSolution.ProjectRenamed);
			cachedSolution = null;
		}

		public void SolutionAfterClosing()
		{
		}

		public void SolutionBeforeClosing()
		{
			// With the Solution reference gone, GetDTEProject returns null until the next open.
			dteSolution = null;
			vsProjects = new ArrayList();
		}

		public void SolutionOpened()
		{
			dteSolution = applicationObject.Solution;
			vsProjects = new ArrayList();
		}

		public void ProjectAdded(Project project)
		{
		}

		/// <summary>
		/// If reading UniqueName or deinitialising a wrapper throws a COM error, the whole cache is
		/// cleared instead, so later lookups rebuild their wrappers from the DTE.
		/// </summary>
		public void ProjectRemoved(Project project)
		{
			try
			{
				DeleteProjectFromCache(project.UniqueName);
			}
			catch (COMException)
			{
				ClearProjectCache();
			}
		}

		public void ProjectRenamed(Project project, string oldName)
		{
		}

		public _DTE ApplicationObject
		{
			get
			{
				return applicationObject;
			}
			set
			{
				applicationObject = value;
			}
		}

		internal Solution DteSolution
		{
			get
			{
				return dteSolution;
			}
		}

		public BaseAddin VSAddin
		{
			get
			{
				return vsaddin;
			}
		}

		public VAProject GetProject(string projectName)
		{
			return GetProject(projectName, true);
		}

		/// <summary>
		/// Cached wrappers are matched by DTE UniqueName or by Name, depending on isUniqueName. A
		/// COM error while reading them clears the cache and falls through to the DTE search.
		/// </summary>
		public VAProject GetProject(string projectName, bool isUniqueName)
		{
			VAProject result = null;
			try
			{
				if (isUniqueName)
				{
					foreach (VAProject prj in vsProjects)
					{
						if (prj.DteProject.UniqueName == projectName)
						{
							return prj;
						}
					}
				}
				else
				{
					foreach (VAProject prj in vsProjects)
					{
						if (prj.Name == projectName)
						{
							return prj;
						}
					}
				}
			}
			catch (COMException)
			{
				ClearProjectCache();
			}

			// On a miss the DTE tree is searched, and a found project is wrapped, initialised and
			// cached, so a repeat call with the same name hits the cache. Null means nothing
			// matched.
			Project dteproject = GetDTEProject(projectName, isUniqueName);
			if (dteproject != null)
			{
				result = new VAProject(this, dteproject);
				AddProjectToCache(result);
			}
			return result;
		}

		public void AddProjectToCache(VAProject vaprj)
		{
			// Init runs before the add, so a wrapper whose Init throws never enters the cache.
			vaprj.Init();
			vsProjects.Add(vaprj);
		}

		public void DeleteProjectFromCache(string projectUniqueName)
		{
			// Only the first match is removed; the break also stops the foreach before it moves on
			// over the modified list.
			foreach (VAProject prj in vsProjects)
			{
				if (prj.DteProject.UniqueName == projectUniqueName)
				{
					prj.Deinit();
					vsProjects.Remove(prj);
					break;
				}
			}
		}

		public void ClearProjectCache()
		{
			foreach (VAProject prj in vsProjects)
			{
				prj.Deinit();
			}
			vsProjects.Clear();
		}

		public VAProject GetProject(Project dteproject)
		{
			return GetProject(dteproject.UniqueName, true);
		}

		/// <summary>
		/// Gives a project only when exactly one project is selected and that entry is a Project;
		/// no selection or several selected projects give null.
		/// </summary>
		public VAProject GetActiveProject()
		{
			VAProject result = null;
			if (applicationObject == null) return null;
			Array activeProjects = (Array)applicationObject.ActiveSolutionProjects;
			if (activeProjects != null && activeProjects.Length == 1 && activeProjects.GetValue(0) is Project)
			{
				Project dteproject = (Project)activeProjects.GetValue(0);
				result = GetProject(dteproject.UniqueName, true);
			}
			return result;
		}

		/// <summary>
		/// Search order: first the top-level Projects collection (Projects.Item for unique names,
		/// else the first project with an equal Name), then a recursive descent through each
		/// top-level project, then the items under two fixed keys of the solution. The recursive
		/// steps always compare through GetDTEProjectNameForComparison, even when isUniqueName is
		/// false. Lookup exceptions are traced and swallowed, so no match yields null.
		/// </summary>
		private Project GetDTEProject(string projectName, bool isUniqueName)
		{
			if (dteSolution == null) return null;
			Trace.WriteLine(">GetProject(" + dteSolution.FullName + "," + projectName + ")");
			Project dteproject = null;
			Projects prjs = this.dteSolution.Projects;
			Project solutionFolder = null;
			Project projectFolder = null;

			if (isUniqueName)
			{
				try
				{
					// Projects.Item throws for an unknown key; the exception is only logged and
					// the search continues.
					dteproject = prjs.Item(projectName);
				}
				catch(Exception e)
				{
					Trace.WriteLine(" GetProject caught exception " + e);
				}
			}
			else
			{
				// compare "only" the name
				foreach(Project p in prjs)
				{					
					if (p.Name == projectName)
					{
						dteproject = p;
						break;
					}
				}
			}

			if (dteproject != null)
			{				
				return dteproject;
			}

			if (dteproject == null)
			{
				foreach (Project p in prjs)
				{
					dteproject = GetDTEProjectFromDTEProject(p, projectName);
					if (dteproject != null) 
					{
						break;
					}
				}
			}

			if (dteproject == null)
			{
				try
				{
					// This keyed lookup may throw when the solution has no such item; that only
					// skips this step.
					solutionFolder = dteSolution.Item("{66A2671D-8FB5-11D2-AA7E-00C04F688DDE}");
				}
				catch(Exception e)
				{
					Trace.WriteLine(" GetProject caught exception " + e);
				}
				if (solutionFolder != null)
				{
					dteproject = GetDTEProjectFromDTEProject(solutionFolder, projectName);
				}
			}

			if (dteproject == null)
			{

				try
				{
					projectFolder = dteSolution.Item("{66A26720-8FB5-11D2-AA7E-00C04F688DDE}");
				}
				catch(Exception e)
				{
					Trace.WriteLine(" GetProject caught exception " + e);
				}
				if (projectFolder != null)
				{
					dteproject = GetDTEProjectFromDTEProject(projectFolder, projectName);
				}
			}

			Trace.WriteLine("<GetProject <- " + dteproject);
			return dteproject;
		}
		
		/// <summary>
		/// Depth-first: the project matches itself if its comparison name equals projectName,
		/// otherwise its ProjectItems are searched. An InvalidCastException on ProjectItems counts
		/// as having no items.
		/// </summary>
		static Project GetDTEProjectFromDTEProject(Project prj, string projectName)
		{
			Project result = null;
			string tmpPrjName = GetDTEProjectNameForComparison(prj, projectName);
			Trace.WriteLine(" GetProjectFromProject Test Name: " + prj.Name +
				" FulleName: " + prj.FullName +
				" " + tmpPrjName + " == " + projectName);
			if (tmpPrjName == projectName)
			{
				result = prj;
			}
			if (result == null)
			{
				ProjectItems prjItems = null;
				try
				{
					prjItems = prj.ProjectItems;
				}
				catch(InvalidCastException e)
				{
					Trace.WriteLine(" GetProjectFromProject caught exception " + e);
				}
				if (prjItems != null)
				{
					result = GetDTEProjectFromProjectItems(prjItems, projectName);
				}
			}
			return result;
		}

		/// <summary>
		/// For each item, tries the item itself if it is a Project, then the SubProject of items
		/// with two fixed Kind values, then the item's own ProjectItems recursively. The first
		/// non-null match ends the loop, and the Trace indent brackets each recursion level in the
		/// log.
		/// </summary>
		static Project GetDTEProjectFromProjectItems(ProjectItems pris, string projectName)
		{
			Trace.Indent();
			Project result = null;

			Trace.WriteLine(">GetProjectFromItems(" + pris + "," + projectName + ")");

			foreach(ProjectItem pri in pris)
			{
				ProjectItems itemsfromitem = null;
				try
				{
					itemsfromitem = pri.Collection;

				}
				catch(InvalidCastException e)
				{
					Trace.WriteLine(" GetProjectFromItems caught exception " + e);
				}

				// Items whose Collection is some other list are skipped. A null Collection,
				// including one that threw on reading, still counts as belonging here.
				if (itemsfromitem == pris || itemsfromitem == null)
				{
					result = pri as Project;
					if (result != null)
					{
						result = GetDTEProjectFromDTEProject(result, projectName);
						if (result != null)
						{
							break;
						}
				
					}

					
					Project subProject = null;
					// Kind strings are compared exactly, so the letter case must match.
					if (pri.Kind == "{EA6618E8-6E24-4528-94BE-6889FE16485C}" ||
						pri.Kind == "{66A26722-8FB5-11D2-AA7E-00C04F688DDE}")
					{
						subProject = pri.SubProject;
						if (subProject != null) 
						{
							result = GetDTEProjectFromDTEProject(subProject, projectName);
						}
					}

					if (result != null)
					{
						break;
					}
					ProjectItems newPris = null;
					try
					{
						newPris = pri.ProjectItems;
					}
					catch(InvalidCastException e)
					{
						Trace.WriteLine(" GetProjectFromItems caught exception " + e);
					}
					if (newPris != null) 
								result = GetDTEProjectFromProjectItems(newPris, projectName);
					if (result != null) 
						break;
				}
			}

			Trace.WriteLine("<GetProjectFromItems <- " + result);
			Trace.Unindent();
			return (result);
		}

		/// <summary>
		/// Returns the UniqueName when it can be read. Otherwise, only for the one fixed Kind,
		/// returns projectName itself when FullName ends with it: FullName C:\src\Lib\Lib.csproj
		/// with projectName Lib.csproj matches. Any other case gives null, which never equals a
		/// non-null projectName.
		/// </summary>
		static string GetDTEProjectNameForComparison(Project project, string projectUniqueName)
		{
			string result = null;
			string projectKind = null;

			result = GetDTEProjectUniqueName(project);
			if (result == null)
			{
				// if the project is unloaded, we need to compare only the end of the filename
				projectKind = project.Kind;
				string sFullName = project.FullName;
				if (projectKind == "{1439129A-BA2E-11d2-8EE0-00C04F5E0C38}" && sFullName.EndsWith(projectUniqueName))
				{
					result = projectUniqueName;
				}
			}
			Trace.WriteLine("-GetProjectNameForComparison <- " + result);
			return (result);
		}

		/// <summary>
		/// Only a COMException is turned into null; other exceptions propagate.
		/// </summary>
		static string GetDTEProjectUniqueName(Project project)
		{
			string result = null;
			try
			{
				result = project.UniqueName;
			}
			catch(COMException e)
			{
				Trace.WriteLine(" GetProjectUniqueName caught exception " + e);
			}
			Trace.WriteLine("-GetProjectUniqueName <- " + result);
			return (result);
		}

		/// <summary>
		/// Returns at once on a result located in project code. Otherwise it keeps going and
		/// returns whatever the last project produced, which may be null or an element from
		/// elsewhere.
		/// </summary>
		public VSCodeElement FindFullTypeNameWithInfoLocation(string fullTypeName)
		{
			VSCodeElement result = null;

			Projects prjs = dteSolution.Projects;

			foreach (Project prj in prjs)
			{
				VAProject vaPrj = GetProject(prj);
				result = vaPrj.GetCodeTypeFromFullNameWithLocation(fullTypeName);
				// if cached type was not valid, but the type is there, we can return the found type
				if (result != null  && result.DteCodeElement.InfoLocation == vsCMInfoLocation.vsCMInfoLocationProject)
				{
					return result;
				}
			}
			return (result);
		}
		/// <summary>
		/// Tries the active project first, then the other projects one at a time, stopping at the
		/// first with any hit. Only exactly one hit counts: a code type is returned, while a hit
		/// that is not a type sets foundButNoCodeType and returns null. Zero or several hits return
		/// null with the flag left as passed in.
		/// </summary>
		public VSCodeElement FindTypeNameInNamespace(string typeName, string fullNameSpace, ref bool foundButNoCodeType){
			VSCodeElement result = null;
			bool scopeOperatorContained = false;
			VAProject vaPrjOfActiveDocument = null;
			ArrayList list = new ArrayList();
			// Any dot sets the scope flag, so "Outer.Inner" sets it and "Inner" does not.
			int colonIndex = typeName.IndexOf(".");
			if (colonIndex >= 0)
			{
				scopeOperatorContained = true;
			}
			vaPrjOfActiveDocument = GetActiveProject();
			if (vaPrjOfActiveDocument != null)
			{
				vaPrjOfActiveDocument.FindTypeNameInNamespace(typeName, fullNameSpace, scopeOperatorContained,list);
			}

			if (list.Count == 0)
			{
				Projects prjs = dteSolution.Projects;
				foreach (Project prj in prjs)
				{
					VAProject vaPrj = GetProject(prj);
					if (vaPrj != vaPrjOfActiveDocument)
					{
						vaPrj.FindTypeNameInNamespace(typeName, fullNameSpace, scopeOperatorContained, list);
						if (list.Count > 0)
						{
							break;
						}
					}
				}
			}


			if (list.Count == 1)
			{
				IEnumerator enumerator = list.GetEnumerator();
				enumerator.MoveNext();
				VSCodeElement p = (VSCodeElement)enumerator.Current;
				if (p.IsCodeType)
				{
					result = p;
					foundButNoCodeType = false;
				}
				else
				{
					foundButNoCodeType = true;
				}
			}
			return result;
		}

		public ArrayList FindTypeNameInAllNamespacesAndProjects(
			string typeName, string alreadySearchedNamespace, bool searchAllProjects
			)
		{
			bool scopeOperatorContained = false;
			ArrayList list = new ArrayList();
			
			int colonIndex = typeName.IndexOf(".");
			if (colonIndex >= 0)
			{
				scopeOperatorContained = true;
			}
			// When searchAllProjects is false only the active project is searched, if there is
			// one; otherwise the list stays empty.
			if (searchAllProjects)
			{
				Projects prjs = dteSolution.Projects;
				// All projects append into the one list with no early stop, so hits from several
				// projects accumulate.
				foreach (Project prj in prjs)
				{
					VAProject vaPrj = GetProject(prj);
					vaPrj.FindTypeNameInAllNamespace(typeName, alreadySearchedNamespace, scopeOperatorContained, list);
				}
			}
			else
			{
				VAProject vaPrj = GetActiveProject();
				if (vaPrj != null)
				{
					vaPrj.FindTypeNameInAllNamespace(typeName, alreadySearchedNamespace, scopeOperatorContained, list);
				}
			}
			return list;
		}

		/// <summary>
		/// Tries the active project, then the rest in solution order, skipping the active one. The
		/// first non-null result wins, with no check of where the element lives, unlike
		/// FindFullTypeNameWithInfoLocation.
		/// </summary>
		public VSCodeElement GetCodeTypeFromFullName(string typeName)
		{
			VSCodeElement result = null;
			VAProject vaPrjOfActiveDocument = GetActiveProject();
			if (vaPrjOfActiveDocument != null)
			{
				result = vaPrjOfActiveDocument.GetCodeTypeFromFullNameWithLocation(typeName);
			}
			if (result == null)
			{
				Projects prjs = dteSolution.Projects;
				foreach (Project prj in prjs)
				{
					VAProject vaPrj = GetProject(prj);
					if (vaPrj != vaPrjOfActiveDocument)
					{
						result = vaPrj.GetCodeTypeFromFullNameWithLocation(typeName);
						if (result != null)
						{
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Every top-level project adds to the caller's table, passing checkMethodFunction on, so
		/// the table collects results from the whole solution.
		/// </summary>
		internal void GetAllPersUserDefTypesInAllNamespacesAndProjects(Hashtable foundVSCodeElements, AddinDefs.CheckMethodFunction checkMethodFunction)
		{
			Projects prjs = dteSolution.Projects;
			foreach (Project prj in prjs)
			{
				VAProject vaPrj = GetProject(prj);
				vaPrj.GetAllUserDefTypesInAllNamespace(foundVSCodeElements, checkMethodFunction);
			}
		}

	}
}
