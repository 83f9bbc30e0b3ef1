/*
 * Declares the abstract fetch plan API: a set of fetch group names edited through methods that
 * return a FetchPlan, so calls can be chained. It also has read-write Limit and MaxDepth
 * properties, with constants such as DefaultMaxDepth 3 and NoLimit -1.
 */
using System.Runtime.InteropServices;
using OpenAccess.SPI;
using OpenAccess.SPI.dataobjects;
using OpenAccess.Exceptions;


namespace OpenAccess
{       
	[ComVisible(false)]
	public abstract class FetchPlan
	{
		public const string Default = "default";
		public const string All = "all";
		public const int DefaultMaxDepth = 3;
		public const int NoLimit = -1;
		public const int DefaultLimit = 0;

		public abstract FetchPlan Add(string groupName);
		public abstract FetchPlan Remove(string groupName);
		public abstract FetchPlan Clear();
		public abstract FetchPlan Set(string groupName);
		public abstract FetchPlan Set(string[] groupNames);
		public abstract string[] GetGroupNames();
		public abstract int Limit 
		{
			get;
			set;
		}

		public abstract int MaxDepth 
		{
			get;
			set;
		}
	}
}
