/*
 * Holds a set of fetch group names together with a fetch size and a maximum fetch depth, and
 * resolves them against class metadata into FetchGroupField arrays. The live set stays private,
 * while getGroups hands out a read-only view of it, so callers see later changes but cannot make
 * them. An unmodifiable flag, set by some constructors or by setUnModifiable, makes the mutators
 * that call checkMods throw. The same plan is handed back for the next level of keys and values.
 * Its state can be written to a stream and read back in a fixed order.
 */
using System;
using com.valvirel.core.common;
using OpenAccess.RT;

namespace com.valvirel.core.metadata
{
    public class FetchPlanImp : FetchPlanIF
	{
        public static readonly FetchGroupField[] EMPTY_FG_FIELDS = new FetchGroupField[0];

        /// <summary>
        /// The live group names; mutators change this set, never the view below.
        /// </summary>
        private readonly java.util.Set groups;
        private readonly java.util.Set unmodGroups;
        private int fetchSize;
        private bool unmodifiable;
        private int fetchDepth;

        public FetchPlanImp()
        {
            this.groups = new java.util.HashSet();
            fetchDepth = 1;
            // The view wraps groups itself rather than a copy, so every later change to groups
            // shows through getGroups.
            unmodGroups = java.util.Collections.unmodifiableSet(groups);
        }

        public FetchPlanImp(FetchPlan fPlan, bool unmod) :
            this()
		{
            setGroups((java.util.Collection) fPlan.getGroups());
            setFetchSize(fPlan.getFetchSize());
            setMaxFetchDepth(fPlan.getMaxFetchDepth());
            setFetchSize(fPlan.getFetchSize());
            // Set last because the setters above call checkMods and would throw once this is true.
            unmodifiable = unmod;
		}

        /// <summary>
        /// Copies groups and fetch size but not the depth, which stays at the default 1. It then
        /// adds the extra names up to the first null entry, and names after a null are ignored. The
        /// resulting plan is always locked.
        /// </summary>
        public FetchPlanImp(FetchPlan fPlan, System.String[] fgNames) :
            this()
		{
            setGroups((java.util.Collection) fPlan.getGroups());
            setFetchSize(fPlan.getFetchSize());
            if (fgNames != null)
            {
                for (int i = 0; i < fgNames.Length; i++)
                {
                    if (fgNames[i] == null)
                    {
                        break;
                    }
                    groups.add(fgNames[i]);
                }
            }
            unmodifiable = true;
        }

        public FetchPlanImp(string fgName) :
            this()
        {
            addGroup(fgName);
        }

        public FetchPlanImp(string fgName1, string fgName2) :
            this()
        {
            addGroup(fgName1);
            addGroup(fgName2);
        }

        /// <summary>Sets the number of recursive calls allowed in the fetching process. -1 sets it to 6.</summary>
        /// <param name="fetchDepth">value >0, or -1
        /// </param>
        /// <returns> FetchPlan
        /// </returns>
        /// <throws>  internal exception if depth is 0</throws>
        public virtual FetchPlan setMaxFetchDepth(int fetchDepth)
        {
            // Only 0 is rejected; negative values other than -1 are stored as given.
            if (fetchDepth == 0)
            {
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("MaxFetchDepth may not be 0");
            }
            if (fetchDepth == - 1)
            {
                fetchDepth = 6;
            }
            this.fetchDepth = fetchDepth;
            return this;
        }

        public virtual int getMaxFetchDepth()
		{
			int tmp = fetchDepth;
			return tmp;
		}

        public virtual FetchPlan setDetachmentRoots(java.util.Collection roots)
		{
			throw new java.lang.RuntimeException();
		}
		
		public virtual java.util.Collection getDetachmentRoots()
		{
			throw new java.lang.RuntimeException();
		}
		
		public virtual FetchPlan setDetachmentRootClasses(OpenAccess.Reflect.Class[] rootClasses)
		{
			throw new java.lang.RuntimeException();
		}
		
		public virtual OpenAccess.Reflect.Class[] getDetachmentRootClasses()
		{
			throw new java.lang.RuntimeException();
		}
				
		/// <summary>
		/// Both lookups ignore the field and return this plan, so every level of a recursive fetch
		/// uses the same groups and depth.
		/// </summary>
		public virtual FetchPlanIF getNextKeyFetchPlanIF(FetchGroupField fgField)
		{
			FetchPlanIF tmp = this;
			return tmp;
		}
		public virtual FetchPlanIF getNextFetchPlanIF(FetchGroupField fgField)
		{
			FetchPlanIF tmp = this;
			return tmp;
		}
		
		public virtual FetchPlan setDetachmentOptions(int i)
		{
			FetchPlan tmp = null;
			return tmp;
		}
		
		public virtual int getDetachmentOptions()
		{
			int tmp = (int) (0);
			return tmp;
		}
		
		public virtual void  setUnModifiable()
		{
			unmodifiable = true;
		}
		
		/// <summary>
		/// Called first by mutators such as addGroup and setFetchSize, so a locked plan throws
		/// before any state changes.
		/// </summary>
		private void  checkMods()
		{
			if (unmodifiable)
			{
				throw new java.lang.RuntimeException("The FetcPlan is umodifiable");
			}
		}
		
        public virtual FetchPlan addGroup(string fetchGroupName)
		{
			checkMods();
            // A null name is ignored only after the check, so a locked plan still throws for it.
            if (fetchGroupName == null)
                return this;
            
            groups.add(fetchGroupName);
			return this;
		}
		
        public virtual FetchPlan removeGroup(string fetchGroupName)
		{
			checkMods();
            groups.remove(fetchGroupName);
			return this;
		}
		
		public virtual FetchPlan clearGroups()
		{
			checkMods();
			groups.clear();
			return this;
		}
				
        public virtual java.util.Set getGroups()
		{
			return unmodGroups;
		}

        public virtual FetchPlan setGroups(java.util.Collection fetchGroupNames)
        {
			checkMods();
            // Clearing first makes the call replace the groups rather than extend them. If the
            // argument is this plan's own getGroups view, the clear also empties the argument, and
            // nothing is added back.
            groups.clear();
            groups.addAll(fetchGroupNames);
			return this;
		}
		
		public virtual FetchPlan setGroups(string[] fetchGroupNames)
		{
			checkMods();
			groups.clear();
			for (int i = 0; i < fetchGroupNames.Length; i++)
			{
                groups.add(fetchGroupNames[i]);
			}
			return this;
		}
		
		public virtual FetchPlan setGroup(System.String fetchGroupName)
		{
			groups.clear();
            groups.add(fetchGroupName);
			return this;
		}
		
		public virtual FetchPlan setFetchSize(int fetchSize)
		{
			checkMods();
			this.fetchSize = fetchSize;
			return this;
		}
		
		public virtual int getFetchSize()
		{
			int tmp = fetchSize;
			return tmp;
		}
		
		public virtual FetchGroupField[] getFGFields(ClassMetaData cmd, string[] includeFgNames)
		{
            if (includeFgNames == null)
            {
                return getFGFields(cmd);
            }
            else
            {
                // Builds a new set from the plan's groups plus the extra names, so the plan itself
                // is not changed. For example, groups {default} with extra [detail] asks the
                // metadata for {default, detail}.
                java.util.Set fgNames = new java.util.HashSet(groups.size() + includeFgNames.Length);
                fgNames.addAll(groups);
                fgNames.addAll(java.util.Arrays.asList((object[]) includeFgNames));
                return cmd.getDeclaredFGFields(fgNames);
			}
		}
		
		public virtual FetchGroupField[] getFGFields(ClassMetaData cmd)
		{
            // Passes the read-only view, so the metadata cannot alter this plan's groups through
            // it.
            return cmd.getDeclaredFGFields(unmodGroups);
		}
		
		public override bool Equals(System.Object o)
		{
			if (this == o)
				return true;
			if (o == null || ((System.Object) this).GetType() != o.GetType())
				return false;

			FetchPlanImp that = (FetchPlanImp) o;

            // Equality covers groups, fetch size and fetch depth but not the unmodifiable flag, so
            // a locked plan equals an open one with the same values.
            if (!groups.Equals(that.groups)) 
				return false;
			if (fetchSize != that.fetchSize)
				return false;

            if (fetchDepth != that.fetchDepth)
				return false;

			return true;

		}
		
		public override int GetHashCode()
		{
			int result;

            // Fetch depth is left out, which still gives equal plans equal hashes. For example, a
            // group-set hash of h and fetch size 10 give 29 * h + 10.
            result = groups.GetHashCode();
			result = 29 * result + fetchSize;

			return result;

		}
		
		/// <summary>
		/// Write this to the stream.
		///  
		/// </summary>
        public virtual void writeExternal(java.io.ObjectOutput @out)
		{
            ((java.io.DataOutput) @out).writeInt(fetchDepth);
            ((java.io.DataOutput) @out).writeInt(fetchSize);
            ((java.io.DataOutput) @out).writeInt(groups.size());
			// The layout is depth, fetch size, group count, then each name as UTF; readExternal
			// reads them in the same order.
			java.util.Iterator it = groups.iterator();
            while (it.hasNext())
            {
				((java.io.DataOutput) @out).writeUTF((string) it.next());
			}
		}
		
		/// <summary>
		/// Read this from the input stream.
		///  
		/// </summary>
        public virtual void readExternal(java.io.ObjectInput @in)
		{
			// Names read here are added to the current groups without clearing them or calling
			// checkMods, so reading into a non-empty plan merges the sets.
			fetchDepth = ((java.io.DataInput) @in).readInt();
			fetchSize = ((java.io.DataInput) @in).readInt();
			int size = ((java.io.DataInput) @in).readInt();
			for (int i = 0; i < size; i++)
			{
                groups.add(((java.io.DataInput) @in).readUTF());
			}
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
