// Stands in for the IDE's event sources (build, solution and selection events), see HostProxy.cs.
using System;
using EnvDTE;
using EnvDTE80;

namespace IdeHost
{
	public class EventsStandIn : StandIn
	{
		public BuildEventsStandIn Build = new BuildEventsStandIn();
		public SolutionEventsStandIn Solution = new SolutionEventsStandIn();
		public SelectionEventsStandIn Selection = new SelectionEventsStandIn();

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Events), typeof(Events2) }; }
		}

		public object BuildEvents
		{
			get { return Build; }
		}

		public object SolutionEvents
		{
			get { return Solution; }
		}

		public object SelectionEvents
		{
			get { return Selection; }
		}
	}

	public class BuildEventsStandIn : StandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(BuildEvents), typeof(_dispBuildEvents_Event) }; }
		}

		public event _dispBuildEvents_OnBuildBeginEventHandler OnBuildBegin;
		public event _dispBuildEvents_OnBuildDoneEventHandler OnBuildDone;
		public event _dispBuildEvents_OnBuildProjConfigBeginEventHandler OnBuildProjConfigBegin;
		public event _dispBuildEvents_OnBuildProjConfigDoneEventHandler OnBuildProjConfigDone;

		/// <summary>Whether anyone listens to the events, so a test can see the add-in let go of them.</summary>
		public bool HasListeners
		{
			get { return OnBuildBegin != null || OnBuildDone != null || OnBuildProjConfigBegin != null || OnBuildProjConfigDone != null; }
		}

		/// <summary>Raises the events of a build of one project, as the host does after building it.</summary>
		public void RaiseProjectBuild(string projectUniqueName, string config, string platform, bool success)
		{
			if (OnBuildBegin != null)
				OnBuildBegin(vsBuildScope.vsBuildScopeProject, vsBuildAction.vsBuildActionBuild);
			if (OnBuildProjConfigBegin != null)
				OnBuildProjConfigBegin(projectUniqueName, config, platform, config);
			if (OnBuildProjConfigDone != null)
				OnBuildProjConfigDone(projectUniqueName, config, platform, config, success);
			if (OnBuildDone != null)
				OnBuildDone(vsBuildScope.vsBuildScopeProject, vsBuildAction.vsBuildActionBuild);
		}
	}

	public class SolutionEventsStandIn : StandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(SolutionEvents), typeof(_dispSolutionEvents_Event) }; }
		}

		/// <summary>
		/// Unlike the IDE's solution events, QueryCloseSolution and Renamed are not offered.
		/// </summary>
		public event _dispSolutionEvents_OpenedEventHandler Opened;
		public event _dispSolutionEvents_BeforeClosingEventHandler BeforeClosing;
		public event _dispSolutionEvents_AfterClosingEventHandler AfterClosing;
		public event _dispSolutionEvents_ProjectAddedEventHandler ProjectAdded;
		public event _dispSolutionEvents_ProjectRemovedEventHandler ProjectRemoved;
		public event _dispSolutionEvents_ProjectRenamedEventHandler ProjectRenamed;

		/// <summary>Whether anyone listens to the events, so a test can see the add-in let go of them.</summary>
		public bool HasListeners
		{
			get { return Opened != null || BeforeClosing != null || AfterClosing != null || ProjectAdded != null || ProjectRemoved != null || ProjectRenamed != null; }
		}

		public void RaiseOpened()
		{
			if (Opened != null)
				Opened();
		}

		public void RaiseBeforeClosing()
		{
			if (BeforeClosing != null)
				BeforeClosing();
		}

		public void RaiseAfterClosing()
		{
			if (AfterClosing != null)
				AfterClosing();
		}

		public void RaiseProjectAdded(object project)
		{
			if (ProjectAdded != null)
				ProjectAdded((Project)Wrap(project));
		}
	}

	public class SelectionEventsStandIn : StandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(SelectionEvents), typeof(_dispSelectionEvents_Event) }; }
		}

		public event _dispSelectionEvents_OnChangeEventHandler OnChange;

		public void RaiseOnChange()
		{
			if (OnChange != null)
				OnChange();
		}
	}
}
