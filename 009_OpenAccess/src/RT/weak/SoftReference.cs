/*
 * Subclasses Reference without adding state or behaviour; its two constructors forward the target,
 * and optionally a queue, to the base.
 */
using System;

namespace OpenAccess.RT.weak
{
    public class SoftReference : Reference
    {
        public SoftReference (Object obj):base(obj)
        {
        }
         public SoftReference (Object obj, ReferenceQueue q):base(obj,q)
             {
             }
    }
}
