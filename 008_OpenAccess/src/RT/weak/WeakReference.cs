/*
 * This namespace's Reference subclass, distinct from System.WeakReference; adds no behavior.
 */
using System;

namespace OpenAccess.RT.weak
{

public class WeakReference:Reference
  {
	
	public WeakReference(Object obj):base(obj)
	  {
	  }

  	public WeakReference(Object obj, ReferenceQueue q) : base(obj, q)
  	  {
  	  }

  }
}
