/*
 * Describes how one field takes part in a fetch group. It records whether to follow the field's
 * reference, key and value. It also holds which fetch group names apply at the next level for
 * values and for keys, and how deep recursive fetching may go. The constructors fix the follow
 * flags and name arrays, and nothing changes them afterwards; only the recursion depth can change
 * later, through setRecDepth. merge combines two descriptions into a new instance with the more
 * permissive flags, the larger depth and the union of the name arrays, and leaves both inputs
 * unchanged.
 */
using System;

namespace com.valvirel.core.metadata
{
    public class FetchGroupField : java.io.Serializable
	{
        /// <summary>
        /// Shared zero-length array, for callers that need an empty result without creating a new
        /// array.
        /// </summary>
        public static readonly FetchGroupField[] EMTPY_FGFIELD_ARRAY = new FetchGroupField[0];

        public const int DEFAULT_REC_FETCH_DEPTH = 1;
        
        /// <summary>No limitation on the recursion.</summary>
        public const int UNLIMITED_FETCH_DEPTH = - 1;
		
        private readonly FieldMetaData fmd;
        private readonly bool followRefField;
        private readonly bool followKeyField;
        private readonly bool followValueField;
		private readonly string[] nextFGroupName;

        private readonly string[] nextKeyFGroupName;

        /// <summary>
        /// Starts at 1, the same as DEFAULT_REC_FETCH_DEPTH, for constructors that take no depth
        /// argument.
        /// </summary>
        private int recDepth = 1;

        public FetchGroupField(FieldMetaData fmd)
		{
            this.fmd = fmd;
            followRefField = true;
			followKeyField = true;
			followValueField = true;
			nextFGroupName = null;
			nextKeyFGroupName = null;
		}

        public FetchGroupField(FieldMetaData fmd, bool followRefField, bool followKeyField, bool followValueField)
		{
            this.fmd = fmd;
            this.followRefField = followRefField;
			this.followKeyField = followKeyField;
			this.followValueField = followValueField;
			nextFGroupName = null;
			nextKeyFGroupName = null;
		}

        /// <summary>
        /// Each name is wrapped in a one-element array even when it is null. A null argument
        /// therefore gives an array holding null rather than a null array, and mergeArrays treats
        /// that null as a real element.
        /// </summary>
        public FetchGroupField(FieldMetaData fmd, string nextFgName, string nextKeyFgName)
		{
            this.fmd = fmd;
            nextFGroupName = new string[]{nextFgName};
			nextKeyFGroupName = new string[]{nextKeyFgName};
			followRefField = true;
			followKeyField = true;
			followValueField = true;
		}

        public FetchGroupField(FieldMetaData fmd, string nextFgName, string nextKeyFgName, int recFetchDepth)
		{
            this.fmd = fmd;
			nextFGroupName = new string[]{nextFgName};
			nextKeyFGroupName = new string[]{nextKeyFgName};
			followRefField = true;
			followKeyField = true;
			followValueField = true;
			recDepth = recFetchDepth;
		}

        public FetchGroupField(FieldMetaData fmd, bool followRefField, bool followKeyField, bool followValueField, string[] nextFgName, string[] nextKeyFgName, int recFetchDepth)
		{
            this.fmd = fmd;
            nextFGroupName = nextFgName;
			nextKeyFGroupName = nextKeyFgName;
			this.followRefField = followRefField;
			this.followKeyField = followKeyField;
			this.followValueField = followValueField;
			recDepth = recFetchDepth;
		}

        public FetchGroupField(FieldMetaData fmd, string[] nextFgName, string[] nextKeyFgName, int recFetchDepth)
		{
            this.fmd = fmd;
            nextFGroupName = nextFgName;
			nextKeyFGroupName = nextKeyFgName;
			followRefField = true;
			followKeyField = true;
			followValueField = true;
			recDepth = recFetchDepth;
		}

        /// <summary>
        /// Only the reference flag comes from the argument; key and value following are always on
        /// here.
        /// </summary>
        public FetchGroupField(FieldMetaData fmd, bool followField)
		{
            this.fmd = fmd;
            followRefField = followField;
			followKeyField = true;
			followValueField = true;
			nextFGroupName = null;
			nextKeyFGroupName = null;
		}

		public virtual int getRecDepth()
		{
			int tmp = recDepth;
			return tmp;
		}
		public virtual void  setRecDepth(int recDepth)
		{
			// -1 (UNLIMITED_FETCH_DEPTH) is stored as 6, the same rule
			// FetchPlanImp.setMaxFetchDepth applies; every other value, including 0, is stored
			// unchanged.
			if (recDepth == - 1)
			{
				recDepth = 6;
			}
			this.recDepth = recDepth;
		}

		public virtual string[] getNextKeyFGroupNames()
		{
			return (nextKeyFGroupName);
		}

		public virtual string[] getNextFGroupNames()
		{
			return (nextFGroupName);
		}

		public virtual FieldMetaData getFmd()
		{
			FieldMetaData tmp = fmd;
			return tmp;
		}

		public virtual bool toFollowRefField()
		{
			bool tmp = followRefField;
			return tmp;
		}

		public virtual bool toFollowKeyField()
		{
			bool tmp = followKeyField;
			return tmp;
		}

		public virtual bool toFollowValueField()
		{
			bool tmp = followValueField;
			return tmp;
		}
				
		/// <summary>
		/// The result keeps only the first input's FieldMetaData, so both inputs are expected to
		/// describe the same field. Flags are ORed, so following in either input means following in
		/// the result. The depth is the larger one, e.g. depths 1 and 3 give 3.
		/// </summary>
		public static FetchGroupField merge(FetchGroupField fgField1, FetchGroupField fgField2)
		{
			bool followRefField = fgField1.toFollowRefField() || fgField2.toFollowRefField();
			bool followValueField = fgField1.toFollowValueField() || fgField2.toFollowValueField();
			bool followKeyField = fgField1.toFollowKeyField() || fgField2.toFollowKeyField();
			int recDepth = fgField1.getRecDepth();
			if (fgField2.getRecDepth() > recDepth)
			{
				recDepth = fgField2.getRecDepth();
			}

            FetchGroupField tmp = new FetchGroupField(fgField1.getFmd(), followRefField, followKeyField, followValueField,
                mergeArrays(fgField1.nextFGroupName, fgField2.nextFGroupName),
                mergeArrays(fgField1.nextKeyFGroupName, fgField2.nextKeyFGroupName), recDepth);
			return tmp;
		}
		
		/// <summary>
		/// When one array is null the other is returned as is, and when both are empty s1 is
		/// returned, so the result can be the very same instance as an input. Otherwise duplicates
		/// are removed through a hash set, e.g. {a, b} and {b, c} give three names in no fixed
		/// order.
		/// </summary>
		private static string[] mergeArrays(string[] s1, string[] s2)
		{
			if (s1 == null)
			{
				return s2;
			}
			else if (s2 == null)
			{
				return s1;
			}
			
			int len = s1.Length + s2.Length;
			if (len <= 0)
			{
				return s1;
			}
			java.util.HashSet hs = new java.util.HashSet(len);
			for (int i = 0; i < s1.Length; i++)
			{
                hs.add(s1[i]);
			}
			for (int i = 0; i < s2.Length; i++)
			{
                hs.add(s2[i]);
			}
			
			int size = hs.size();
			string[] tmp = new string[size];
            hs.toArray((object[])tmp);
			return tmp;
		}
				
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			System.Object tmp = base.MemberwiseClone();
			return tmp;
		}
		
		public override System.String ToString()
		{
		    System.String tmp = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return tmp;
		}
	}
}
