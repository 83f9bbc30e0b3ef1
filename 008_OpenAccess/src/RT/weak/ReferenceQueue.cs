/*
 * Lock-free stack of Reference objects linked through their next field. insert pushes with a
 * compare-and-swap retry loop, and poll detaches the whole stack in one exchange, then hands out
 * its entries one per call, newest first.
 */
using System.Threading;
 
namespace OpenAccess.RT.weak
{
public sealed class ReferenceQueue
  {
  	
	object root;
	
	Reference copy;
	
	public Reference poll()
	  {
	    if(copy==null)
	      {
	        copy=(Reference) Interlocked.Exchange(ref this.root,null);
	      }
	    
	    Reference r=copy;
	    
	    if(r!=null)
	      {
	        copy=copy.getNext();
	        r.setNext(null);
	      }
	      
	    return r;  
	  }
	
	public void insert(Reference r)
	  {
	    Reference original;
	    
	    do
	      {
	        //read the current list;
	        original=(Reference) Volatile.Read(ref this.root);
	        
	        //reset it
	        r.setNext(original);
	        
	        //insert new list atomically
	      }
	    while(Interlocked.CompareExchange(ref this.root,r,original)!=original);
	  }
  }
}
