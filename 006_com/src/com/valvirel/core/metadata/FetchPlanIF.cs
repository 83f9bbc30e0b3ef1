namespace com.valvirel.core.metadata
{
	/// <summary>
	/// A fetch plan as the runtime uses it: besides the user's FetchPlan settings it gives the
	/// fields of a class to fetch and the plan to follow a referenced field with.
	/// </summary>
	public interface FetchPlanIF : OpenAccess.RT.FetchPlan
	{
		/// <summary>The fields cmd declares in the groups of this plan.</summary>
		FetchGroupField[] getFGFields(ClassMetaData cmd);

		/// <summary>As getFGFields(cmd) with the groups includeFgNames added (null for none).</summary>
		FetchGroupField[] getFGFields(ClassMetaData cmd, string[] includeFgNames);

		/// <summary>The plan to fetch the objects referenced by the field with.</summary>
		FetchPlanIF getNextFetchPlanIF(FetchGroupField fgField);

		/// <summary>The plan to fetch the keys of the map field with.</summary>
		FetchPlanIF getNextKeyFetchPlanIF(FetchGroupField fgField);

		void setUnModifiable();
	}
}
