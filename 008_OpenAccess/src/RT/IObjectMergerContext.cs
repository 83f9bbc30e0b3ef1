namespace OpenAccess.RT
{
	/// <summary>
	/// What an <see cref="ObjectMerger"/> asks of the merge it takes part in: the two contexts,
	/// and the destination object of each merged object.
	/// </summary>
	internal interface IObjectMergerContext
	{
		ObjectContainer SourceContext();

		IObjectScope DestinationContext();

		void NewDestinationObject(ObjectMergeInfo info);

		void ResolveDestinationObject(ObjectMergeInfo info);

		void UpdateDestinationObject(ObjectMergeInfo info);

		void DeleteDestinationObject(ObjectMergeInfo info);
	}
}
