namespace com.valvirel.core.jdbc.fetch
{
	using com.valvirel.core.server;

	public partial class FetchSpec
	{
		/// <summary>
		/// Reads the current row: every FetchOp fetches its data in order (an op may use what the
		/// ops before it read), then the result is the output of the result op, or an array with
		/// one element per result op.
		/// </summary>
		public virtual object createRow(FetchResult fetchResult, StateContainer stateContainer)
		{
			for (int i = 0; i < opCount; i++)
			{
				ops[i].fetch(fetchResult, stateContainer);
			}
			if (resultOpCount == 0)
			{
				return null;
			}
			if (resultOpCount == 1)
			{
				return resultOps[0].getResult(fetchResult);
			}
			object[] row = new object[resultOpCount];
			for (int i = 0; i < resultOpCount; i++)
			{
				row[i] = resultOps[i].getResult(fetchResult);
			}
			return row;
		}

		/// <summary>The second pass of every op (e.g. collections fetched for all rows at once).</summary>
		public virtual void fetchPass2(FetchResult fetchResult, object[] @params, StateContainer stateContainer)
		{
			for (int i = 0; i < opCount; i++)
			{
				ops[i].fetchPass2(fetchResult, @params, stateContainer);
			}
		}
	}
}
