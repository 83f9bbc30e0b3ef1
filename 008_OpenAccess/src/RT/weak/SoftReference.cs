/*
 * A Reference with no added behavior; both constructors pass straight through.
 */
using System;

namespace OpenAccess.RT.weak
{

public class SoftReference:Reference
  {
	
	public SoftReference(Object obj):base(obj)
	  {
	  }

  	public SoftReference(Object obj, ReferenceQueue q) : base(obj, q)
  	  {
  	  }
  
  }
}
