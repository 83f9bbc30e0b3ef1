/*
 * Same pattern as SoftReference: adds nothing beyond forwarding the target and optional
 * ReferenceQueue to Reference.
 */
using System;
#pragma warning disable 1591
namespace OpenAccess.RT.weak
{
    public class WeakReference : Reference
    {
        public WeakReference (Object obj):base(obj)
        {
        }
        public WeakReference (Object obj, ReferenceQueue q):base(obj,q)
        {
        }
    }
}
