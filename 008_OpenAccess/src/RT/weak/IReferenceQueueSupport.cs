using System;

namespace OpenAccess.RT.weak
{

/// <summary>
/// A referent that wants to know the queue and the reference it is registered with, so it can
/// enqueue the reference itself.
/// </summary>
public interface IReferenceQueueSupport
  {
	void SetQueue(ReferenceQueue queue, Reference r);
  }
}
