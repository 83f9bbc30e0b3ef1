namespace OpenAccess.RT
{
	/// <summary>
	/// Told by a bound element when its edit ends, committed or cancelled.
	/// </summary>
	internal interface IFinishNotification
	{
		void Commit(object o);

		void Cancel(object o);
	}
}
