using System;
using Class = OpenAccess.Reflect.Class;
using ChangeListener = com.valvirel.core.common.ChangeListener;
using Debug = com.valvirel.core.common.Debug;
using BindingSupportImpl = com.valvirel.core.common.BindingSupportImpl;
using Arrays = java.util.Arrays;
using ArrayList = java.util.ArrayList;
using Collection = java.util.Collection;
using Collections = java.util.Collections;
using HashSet = java.util.HashSet;
using Iterator = java.util.Iterator;
using List = java.util.List;
using Set = java.util.Set;
using FetchPlan = OpenAccess.RT.FetchPlan;
using Externalizable = java.io.Externalizable;
using IOException = java.io.IOException;
using ObjectInput = java.io.ObjectInput;
using ObjectOutput = java.io.ObjectOutput;
namespace com.valvirel.core.metadata
{
	/// <summary>
	/// Implementation of FetchPlan that provides write access to all the
	/// state.
	/// </summary>
	public class UserFetchPlan:FetchPlan, Externalizable
	{
		/// <returns> the set of extended fetch group names that are in use. </returns>
        public virtual Set getGroups()
        {
            // The set returned is a read-only view over groups, so callers see every later change
            // but cannot modify it.
            return unmodGroups;
        }
        
        /// <returns> The root classes for detachment that are in use.  Note that
        /// the types of the elements of the returned array may be abstract or
        /// concrete.
        /// </returns>
        public virtual Class[] getDetachmentRootClasses()
        {
            // All empty results share one zero-length array instead of allocating a new one per
            // call.
            Class[] emptyArray = EMPTY_CLASS_ARRAY;
            if (detachmentRoots.isEmpty())
                return emptyArray;
            else
                return (Class[]) detachmentRoots.toArray(new Class[detachmentRoots.size()]);
        }
        
        /// <returns> The root instances for detachment that are in use. </returns>
        public virtual Collection getDetachmentRoots()
        {
            // Read-only view over detachmentRoots, built in the constructor. setDetachmentRoots
            // and setDetachmentRootClasses clear and refill that same set, so the view keeps
            // tracking it.
            return unmodDetGroups;
        }
        
        /// <returns> the maximum tree depth of fetching. </returns>
        public virtual int getMaxFetchDepth()
        {
            return maxFetchDepth;
        }
        
        /// <returns> the detachment options as defined by class constants
        /// starting with DETACH_
        /// </returns>
        public virtual int getDetachmentOptions()
        {
            return detachmentOpts;
        }
        
        /// <returns> The default number of instances to retrieve in
        /// PersistenceManager.getObjectById(java.util.Collection, boolean) and all
        /// available instances in a Query or Extent.  If this property is not set by
        /// this method then the JDO Configuration property for FetchPlanFetchSize is
        /// used. 
        /// </returns>
        public virtual int getFetchSize()
        {
            return fetchSize;
        }
        
        /// <summary>Specify the default number of instances to retrieve in a single
        /// access to the associated data store.
        /// </summary>
        /// <seealso cref="FetchPlan.setFetchSize(int)">
        /// </seealso>
        /// <param name="fetchSize">the number of instances to retrieve.
        /// </param>
        public virtual FetchPlan setFetchSize(int fetchSize)
        {
            // No range check: zero means the default size is used when fetching.
            this.fetchSize = fetchSize;
            fireChanged();
            return this;
        }
        
        private static readonly Class[] EMPTY_CLASS_ARRAY = new Class[0];
        
        /// <summary>Currently set of fetch group names. </summary>
        private readonly Set groups = new HashSet();
        
        /// <summary>Unmodifiable version of groups. </summary>
        private readonly Set unmodGroups;
        
        /// <summary>Zero means use default when fetching. </summary>
        private int fetchSize = 0;
        
        /// <summary>The detachment options </summary>
        private int detachmentOpts = 1;
        
        /// <summary>Maximum tree depth of fetching. Depth == 1 implies just the initial instance is loaded
        /// for queries and the first parameter for getObjectById. the default value is 1.
        /// 
        /// Could be default, all or a magic number.
        /// 
        /// </summary>
        private int maxFetchDepth = 1;
        
        /// <summary>Currently set of detachment roots </summary>
        private Set detachmentRoots = new HashSet();
        
        /// <summary>Unmodifiable version of detachmentRoots. </summary>
        private readonly Set unmodDetGroups;
        
        /// <summary>Used to notify interested parties when the values change. </summary>
        private List listeners;
        
        /// <summary>Construct an empty instance.
        /// 
        /// </summary>
        /// <seealso cref="#setGroup(String)">
        /// </seealso>
        public UserFetchPlan()
        {
            // Re-assigned here although the field initializer already sets 1; every constructor
            // repeats it.
            this.maxFetchDepth = 1;
            unmodGroups = Collections.unmodifiableSet(groups);
            unmodDetGroups = Collections.unmodifiableSet(detachmentRoots);
        }
        
        /// <summary>Construct with the state copied from fPlan.  Further changes to
        /// fPlan will not affect this instance.
        /// </summary>
        /// <param name="fPlan">to copy state from. </param>
        
        public UserFetchPlan(FetchPlan fPlan)
        {
            this.maxFetchDepth = 1;
            // The groups view must exist before fillFrom runs, because fillFrom calls setGroups
            // and fires listeners.
            unmodGroups = Collections.unmodifiableSet(groups);
            // fillFrom copies groups, fetch size and depth only; detachment options and roots keep
            // their defaults.
            fillFrom(fPlan);
            unmodDetGroups = Collections.unmodifiableSet(detachmentRoots);
        }
        
        /// <summary>Construct with the state copied from fPlan.  Further changes to
        /// fPlan will not affect this instance.
        /// </summary>
        /// <param name="fPlan"> to copy state from.
        /// </param>
        /// <param name="fgNames">If not null these are the names of the groups to use. </param>
        
        public UserFetchPlan(FetchPlan fPlan, String[] fgNames)
        {
            this.maxFetchDepth = 1;
            unmodGroups = Collections.unmodifiableSet(groups);
            fillFrom(fPlan);
            if (fgNames != null)
            {
                // Names are added only up to the first null entry; anything after a null is
                // ignored.
                for (int i = 0; i < fgNames.Length; ++i)
                {
                    if (fgNames[i] == null)
                        break;
                    groups.add(fgNames[i]);
                }
            }
            // Neither fillFrom nor the loop replaces the detachmentRoots instance, so the view
            // still tracks the live set.
            unmodDetGroups = Collections.unmodifiableSet(detachmentRoots);
        }
        
        /// <summary>Register a change listener. This is called by the static access in
        /// PersistenceManager. 
        /// </summary>
        public virtual void  addChangeListener(ChangeListener cl)
        {
            // Null listeners are ignored, so fireChanged never has to check for null entries.
            if (cl == null)
                return ;
            if (listeners == null)
            {
                // The list is created lazily, so a plan that has no listeners never allocates one.
                listeners = new ArrayList();
            }
            listeners.add(cl);
        }
        
        /// <summary>Remove a change listener. </summary>
        public virtual void  removeChangeListener(ChangeListener cl)
        {
            if (cl == null)
                return ;
            if (listeners != null)
                listeners.remove(cl);
        }
        
        /// <summary>Notify any listeners that state has changed. </summary>
        private void  fireChanged()
        {
            if (listeners == null)
                return ;
            // The size is read on every pass, so a listener added during notification is also
            // called in the same pass.
            for (int i = 0; i < listeners.size(); ++i)
            {
                (((ChangeListener) listeners.get(i))).changed();
            }
        }
        
        /// <summary>Specify the maximum tree depth of fetching.  for example, a depth
        /// of 1 means that only the root instance is fetched.  A depth of 2 means
        /// that the root instance and instances that it references are loaded.  The
        /// JDO default depth is 1.
        /// 
        /// 
        /// </summary>
        public virtual FetchPlan setMaxFetchDepth(int fetchDepth)
        {
            // Zero is rejected. Any other value, including other negatives, is stored as given.
            if (fetchDepth == 0)
                throw BindingSupportImpl.getInstance().invalidOperation("'MaxFetchDepth' of '" + fetchDepth + "' is not supported");
            // -1 is turned into a fixed depth of 6 rather than stored as -1.
            if (fetchDepth == -1)
                fetchDepth = 6;
            maxFetchDepth = fetchDepth;
            fireChanged();
            return this;
        }
        
        /// <param name="roots">may be null.
        /// </param>
        public virtual FetchPlan setDetachmentRoots(Collection roots)
        {
            detachmentRoots.clear();
            // A null argument still clears the roots, but listeners are not notified on that path.
            if (roots == null)
                return this;
            detachmentRoots.addAll(roots);
            fireChanged();
            return this;
        }
        
        /// <param name="rootClasses">may be null. Elements may be abstract classes
        /// identifying hollow instances or concrete instances in which case
        /// only the presence of a fetchplan for parameter processing.
        /// </param>
        public virtual FetchPlan setDetachmentRootClasses(Class[] rootClasses)
        {
            detachmentRoots.clear();
            // As with setDetachmentRoots, null clears the roots and returns without firing a
            // change.
            if (rootClasses == null)
                return this;
            for (int i = 0; i < rootClasses.Length; ++i)
                detachmentRoots.add(rootClasses[i]);
            fireChanged();
            return this;
        }
        
        /// <summary>Construct with give fetch group.
        /// </summary>
        /// <param name="fgName">Name of fetch group to use. 
        /// </param>
        
        public UserFetchPlan(String fgName)
        {
            this.maxFetchDepth = 1;
            unmodGroups = Collections.unmodifiableSet(groups);
            // The name is added even when it is null; only the roots view is built after it.
            groups.add(fgName);
            unmodDetGroups = Collections.unmodifiableSet(detachmentRoots);
        }
        
        /// <summary>Control what happens to loaded instances after the completion
        /// of a transaction. Note that this option is invalid if 
        /// NontransactionalRead and NontransactionalWrite are both NOT set true or 
        /// detachAllOnCommit is set true in the PersistenceManager.
        /// 
        /// The options are bitwise flags that can be added together.
        /// </summary>
        /// <param name="i">the detachment option to be used as defined by class constants
        /// starting with DETACH_
        /// </param>
        /// <seealso cref="#setMaxFetchDepth(int)">
        /// </seealso>
        /// <seealso cref="#setGroups(Collection)">
        /// </seealso>
        /// <seealso cref="#setDetachmentRootClasses(Class[])">
        /// </seealso>
        /// <seealso cref="FetchPlan#DETACH_LOAD_FIELDS">
        /// </seealso>
        /// <seealso cref="FetchPlan#DETACH_UNLOAD_FIELDS">
        /// </seealso>
        /// <seealso cref="FetchPlan#DETACH_KEEP_FIELDS">
        /// </seealso>
        /// <seealso cref="PersistenceManager#setDetachAllOnCommit(boolean)">
        /// </seealso>
        /// <seealso cref="PersistenceManager#setNontransactionalRead">
        /// </seealso>
        /// <seealso cref="PersistenceManager#setNontransactionalWrite">
        /// </seealso>
        public virtual FetchPlan setDetachmentOptions(int i)
        {
            // The value is stored as given; no bit combination is checked here.
            detachmentOpts = i;
            fireChanged();
            return this;
        }
        
        /// <summary>Copy the state from fPlan.
        /// </summary>
        /// <param name="fPlan">State being copied. Further changes to fPlan do not
        /// affect this instance.
        /// </param>
        
        public virtual void  fillFrom(FetchPlan fPlan)
        {
            // getGroups on another UserFetchPlan returns a read-only view. setGroups only reads
            // from it, so that is allowed, and the elements are copied, not shared.
            setGroups((Collection) fPlan.getGroups());
            setFetchSize(fPlan.getFetchSize());
            // Going through setMaxFetchDepth means a source depth of 0 throws and -1 becomes 6.
            setMaxFetchDepth(fPlan.getMaxFetchDepth());
        }
        
        /// <summary>Add new fetch groups to use, up to the first null name.
        /// </summary>
        public virtual UserFetchPlan addGroups(String[] fgNames)
        {
            // A null array returns early with no change notification. An array whose first entry
            // is null still fires one.
            if (fgNames == null)
                return this;
            for (int i = 0; i < fgNames.Length; ++i)
            {
                if (fgNames[i] == null)
                    break;
                groups.add(fgNames[i]);
            }
            fireChanged();
            return this;
        }

        
        /// <summary>Add a new fetch group to use.
        /// </summary>
        public virtual FetchPlan addGroup(String fetchGroupName)
        {
            // A null name is ignored and listeners are not notified.
            if (fetchGroupName == null)
                return this;
            groups.add(fetchGroupName);
            fireChanged();
            return this;
        }

        /// <summary>Remove a fetch group.
        /// </summary>
        public virtual FetchPlan removeGroup(String fetchGroupName)
        {
            groups.remove(fetchGroupName);
            fireChanged();
            return this;
        }

        /// <summary>Clear all fetch groups. Later at least one must be set.
        /// </summary>
        public virtual FetchPlan clearGroups()
        {
            groups.clear();
            fireChanged();
            return this;
        }
        
        /// <summary>Replace all fetch groups with the given collection.
        /// </summary>
        public virtual FetchPlan setGroups(Collection fetchGroupNames)
        {
            groups.clear();
            // A null collection throws after the groups are already cleared, which leaves the plan
            // with no groups.
            groups.addAll(fetchGroupNames);
            fireChanged();
            return this;
        }
        public virtual FetchPlan setGroups(String[] fetchGroupNames)
        {
            groups.clear();
            // Null entries are added as they are; there is no stop at the first null as in
            // addGroups.
            for (int i = 0; i < fetchGroupNames.Length; ++i)
            {
                groups.add(fetchGroupNames[i]);
            }
            fireChanged();
            return this;
        }
        
        /// <summary>Replace all fetch group with the given fetchGroupName.
        /// </summary>
        public virtual FetchPlan setGroup(String fetchGroupName)
        {
            groups.clear();
            groups.add(fetchGroupName);
            fireChanged();
            return this;
        }
        
        /// <summary>Reset the detachment options, the groups (to the default group),
        /// the detachment roots and the fetch depth.
        /// </summary>
        public virtual void  reset()
        {
            detachmentOpts = 1;
            groups.clear();
            // After a reset the plan always holds exactly the "default" group. Fetch size is left
            // as it was.
            groups.add("default");
            detachmentRoots.clear();
            maxFetchDepth = 1;
            fireChanged();
        }
        
        /// <summary>Serialisation.  State is written to out. </summary>
        
        public virtual void  writeExternal(ObjectOutput out_Renamed)
        {
            // Write order must match readExternal exactly: fetch size, depth, group count, then
            // each name.
            out_Renamed.writeInt(fetchSize);
            out_Renamed.writeInt(maxFetchDepth);
            // Only size, depth and groups are written; detachment options, roots and listeners are
            // not.
            out_Renamed.writeInt(groups.size());
            Iterator i = groups.iterator();
            while (i.hasNext())
            {
                out_Renamed.writeUTF((String) i.next());
            }
        }
        
        /// <summary>Serialisation.  State is read from in. </summary>
        
        public virtual void  readExternal(ObjectInput in_Renamed)
        {
            // Fields are assigned directly, so reading fires no change notification and bypasses
            // the depth check.
            fetchSize = in_Renamed.readInt();
            maxFetchDepth = in_Renamed.readInt();
            int n = in_Renamed.readInt();
            for (int i = 0; i < n; ++i)
            {
                // Names are added to the existing set without clearing it first, so earlier groups
                // are kept.
                groups.add(in_Renamed.readUTF());
            }
        }
        
        /// <summary>
        /// The copy is shallow: it shares the groups set, the roots set and the listener list with
        /// the original.
        /// </summary>
        public new virtual System.Object MemberwiseClone()
        {
            return base.MemberwiseClone();
        }
        
        public override System.String ToString()
        {
            return this.GetType().FullName + "@" + this.GetHashCode().ToString("x");
        }
    }
}
