/*
 * Adapts a .NET IEnumerator to java.util.Iterator by staying one element ahead: the enumerator is
 * advanced before an element is requested, and hasnext records whether it currently stands on an
 * element.
 */
using System;
using System.Collections;
using java.util;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace OpenAccess.RT
{
	[JavaInterfaces("1;java/util/Iterator;")]
	[CLSCompliant(false)]
	public class IEnumeratorWrapper : Iterator
	{
    private IEnumerator enumerator;
    private bool hasnext;
    #region Iterator Members

    public virtual bool hasNext()
    {
      return hasnext;
    }

    public virtual object next()
    {
      if ( hasnext )
      {
        // Current is read before MoveNext advances; over {a, b}, next returns a and moves to b,
        // then returns b and hasnext turns false.
        Object cur = enumerator.Current;
        hasnext = enumerator.MoveNext();
        return cur;
      } else
      {
        throw new java.util.NoSuchElementException();
      }
    }

    public virtual void  remove()
    {
      throw new java.lang.UnsupportedOperationException();
    }

    #endregion
    public IEnumeratorWrapper(IEnumerator en)
    {
      enumerator = en;
      // The first move happens here, so an empty enumerator reports hasNext false at once.
      hasnext = en.MoveNext();
    }

    public virtual object MemberwiseClone() {
      ObjectImpl.clone(this);
      return base.MemberwiseClone();
    }

    public override String ToString() {
      return ObjectImpl.jloToString(this);
    }

  }

}
