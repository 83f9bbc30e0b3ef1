/*****************************************************
 * 
 * Emulation of java.lang.ref.Reference
 * 
 *****************************************************/
using System;

namespace OpenAccess.RT.weak
{

public abstract class Reference:System.WeakReference
  {
	
	/// <summary>
	/// Hash of the target taken at construction and returned by GetHashCode, so the hash stays the
	/// same after the target is collected. obj therefore cannot be null.
	/// </summary>
	private int hash;
	
	public Reference(Object obj):base(obj)
	  {
	    this.hash=obj.GetHashCode();  
	  }
	
	public Reference(Object obj,ReferenceQueue q):base(obj)
	  {
	    this.hash=obj.GetHashCode();  
	    
	    // An object implementing IReferenceQueueSupport is given the queue and this reference; for
	    // other objects q is not used.
	    if(obj is IReferenceQueueSupport)
	      {
	        ((IReferenceQueueSupport)obj).SetQueue(q,this);
	      }
	  }
	
	public Object get()
	  {
	    try
	      {
	        return Target;
	      }
	    catch(InvalidOperationException)
	      {
	        return null;
	      }
	    
	  }
	
	public void clear()
	  {
	   
	  }
	
	public override int GetHashCode()
	  {
	    return this.hash;
	  }
	
	public override String ToString()
	  {
	    return "<["+Target+"]>";
	  }
	
	public override bool Equals(Object o)
	  {
	    if(this==o)
	      {
	        return true;
	      }
	    
	    Object other;
	    
	    // A weak reference argument is compared by its target, and two references with no live
	    // target are equal.
	    if(o is System.WeakReference)
	      {
	        other=((System.WeakReference)o).Target;
	      }
	    else
	      {
	        other=o;
	      }
	      
	    Object target=Target;
	    
	    if(target==null)
	      {
	        if(other==null)
	          {
	            return true;
	          }
	        else
	          {
	            return false;
	          }
	      }
	      
	    return target.Equals(other);
	  }
	  
	/// <summary>
	/// Link used by ReferenceQueue to chain queued references into a stack.
	/// </summary>
	private Reference next;
	
	internal Reference getNext()
	  {
	    return next;  
	  }
	  
	internal void setNext(Reference next)
	  {
	    this.next=next;  
	  }
	  
  }
}
