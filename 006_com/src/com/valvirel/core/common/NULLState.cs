using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The state the store returns for an OID that has no row: it tells the cache the instance
	/// does not exist. NULL_STATE is the one instance.
	/// </summary>
	public sealed class NULLState : GenericState
	{
		public static readonly NULLState NULL_STATE = new NULLState();

		private NULLState()
		{
		}

		public override bool isNullState()
		{
			return true;
		}

		public override bool isEmpty()
		{
			return true;
		}

		public override bool isCacheble()
		{
			return false;
		}

		public override String ToString()
		{
			return "NULLState";
		}
	}
}
