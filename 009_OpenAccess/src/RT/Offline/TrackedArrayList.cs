/*
 * An ArrayList that marks its owner dirty before every mutating call, through
 * OpenAccessEnhancedMakeDirty with the field name set by SetOwner. Reads go straight to ArrayList,
 * and until SetOwner supplies a non-null owner, changes are not reported.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// The tracked ArrayList is exactly similar to the standard ArrayList
	/// only it tracks the changes an is able to mark its owner dirty
	/// whenever a change has occured.
	/// </summary>
	
	[Serializable]
  sealed class TrackedArrayList : ArrayList, Tracking
	{
    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
    private string field;
    /// <summary>
    /// Returns this, so a caller can attach the owner and use the list in one expression.
    /// </summary>
    public Tracking SetOwner(OpenAccess.SPI.dataobjects.PersistenceCapable o, string f)
    {
      owner = o;
      field = f;
      return this;
    }
    public OpenAccess.SPI.dataobjects.PersistenceCapable GetOwner()
    { return owner; }
    public void MakeDirty()
    {
      if (owner != null)
      {
        owner.OpenAccessEnhancedMakeDirty(field);
      }
    }

		internal TrackedArrayList(int l) : base (l) {}
    #region IList Member
    /// <summary>
    /// Only the setter reports a change; reading an element never does.
    /// </summary>
    public override object this[int index]
    {
      get
      {
        return base[index];
      }
      set
      {
        MakeDirty();
        base[index] = value;
      }
    }

    /// <summary>
    /// Each override marks the owner dirty before delegating, so the owner is flagged even when
    /// ArrayList then rejects the call, for example with an index out of range.
    /// </summary>
    public override int Add(object o)
    {
      MakeDirty();
      return base.Add (o);
    }

    public override void AddRange(ICollection c)
    {
      MakeDirty();
      base.AddRange (c);
    }

    public override void Clear()
    {
      MakeDirty();
      base.Clear();
    }

    public override void Insert(int index, Object element) 
    {
      MakeDirty();
      base.Insert(index, element);
    }

    public override void InsertRange(int index, ICollection c)
    {
      MakeDirty();
      base.InsertRange (index, c);
    }

    public override void RemoveAt(int index)
    {
      MakeDirty();
      base.RemoveAt (index);
    }

    public override void Remove(object obj)
    {
      MakeDirty();
      base.Remove (obj);
    }

    public override void RemoveRange(int fromIndex, int toIndex)
    {
      MakeDirty();
      base.RemoveRange (fromIndex, toIndex);
    }

    public override void Reverse()
    {
      MakeDirty();
      base.Reverse ();
    }

    public override void Reverse(int startIndex, int count)
    {
      MakeDirty();
      base.Reverse (startIndex, count);
    }

    public override void SetRange(int index, ICollection coll)
    {
      MakeDirty();
      base.SetRange (index, coll);
    }

    /// <summary>
    /// Sorting and reversing only change element order, but that still counts as a change to the
    /// owner.
    /// </summary>
    public override void Sort()
    {
      this.MakeDirty();
      base.Sort();
    }

    public override void Sort(IComparer comp)
    {
      MakeDirty();
      base.Sort (comp);
    }

    public override void Sort(int l, int r, IComparer comp)
    {
      MakeDirty();
      base.Sort (l, r, comp);
    }

    #endregion
  }
}
