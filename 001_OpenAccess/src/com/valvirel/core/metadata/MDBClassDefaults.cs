namespace com.valvirel.core.metadata
{
	/// <summary> Holds class defaults for the various levels we can add them.</summary>
	public class MDBClassDefaults
	{
		/// <summary>
		/// The fields start at false and zero until a caller sets them for its level.
		/// </summary>
		public bool readOnly;
		public int cacheStrategy;
		public bool refsInDefaultFetchGroup;
		
		public MDBClassDefaults()
		{
		}
	}
}
