/*
 * Adapts a java.util.Iterator to a .NET IEnumerator by fetching the first element in the
 * constructor. reset stays true until the first MoveNext, and ovflw becomes true once the iterator
 * has no more elements. The first MoveNext only reports whether that prefetch succeeded; every
 * later call pulls the next element into currentObject. Dispose passes disposal on to the iterator
 * when it is IDisposable and then drops the reference.
 */
using System;
using System.Collections;
using java.util;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace OpenAccess.RT
{
  [JavaInterfaces("2;System/Collections/IEnumerator;System/IDisposable;")]
  [CLSCompliant(false)]
  public class IteratorWrapper : System.Collections.IEnumerator, System.IDisposable
  {
    [JavaFlags(0)]
    public Iterator it;

    [JavaFlags(0)]
    public bool reset;

    [JavaFlags(0)]
    public bool ovflw;

    [JavaFlags(0)]
    public Object currentObject;

    public IteratorWrapper(Iterator it)
    {
      this.it = it;
      reset = true;
      ovflw = false;
      if (it.hasNext())
      {
        currentObject = it.next();
      }
      else
      {
        ovflw = true;
      }
    }

    [JavaThrownExceptions("1;System/InvalidOperationException;")]
    public virtual void Reset()
    {
      // A Java iterator cannot be rewound, so Reset is accepted only while still at the start,
      // where it changes nothing.
      if (!(reset))
        throw new System.InvalidOperationException();
    }

    public virtual bool MoveNext()
    {
      bool invert = true;
      bool moved;
      if (reset)
      {
        reset = false;
        // ovflw ^ true equals !ovflw: the first MoveNext succeeds exactly when the constructor
        // found an element.
        moved = ((ovflw ^ invert)?true:false);
      } else
      {
        moved = it.hasNext();
        if (moved)
        {
          currentObject = it.next();
        }
        else
        {
          ovflw = true;
        }
      }
      return moved;
    }

    public virtual object Current
    {
      [JavaThrownExceptions("1;System/InvalidOperationException;")]
      get
      {
        if (reset)
          throw new System.InvalidOperationException();
        object o = currentObject;
        return o;
      }
    }

    public virtual object get_CurrentNoCheck()
    {
      // Unlike Current, this returns null once the iterator is exhausted, and before the first
      // MoveNext it returns the prefetched element instead of throwing.
      object o = (ovflw == true)? null : currentObject;
      return o;
    }

    public virtual void Dispose()
    {
      if (it is IDisposable)
        ((IDisposable)it).Dispose();
      it = null;
    }

    [JavaFlags(4227077), JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
    public virtual object MemberwiseClone()
    {
      ObjectImpl.clone(this);
      return base.MemberwiseClone();
    }

    [JavaFlags(4227073)]
    public override string ToString()
    {
      return ObjectImpl.jloToString(this);
    }
  }
}
