using OpenAccess.Reflect;
using System;
using OpenAccess.SPI.dataobjects;
using java.io;
using java.util;
using com.ms.vjsharp.lang;

namespace OpenAccess.RT
{
  [CLSCompliant(false)]
  public partial class Helper
  {
    private Helper()
    {
    }

    /// <summary>
    /// delivers the persistence manager to which the persitence capable instance belongs to
    /// </summary>
    /// <param name="pc"></param>
    /// <returns> the persistence manager for this object or null if not assigned </returns>
    public static PersistenceManager getPersistenceManager( Object pc )
    {
      // A non-persistence-capable object, including null, has no manager. The other query methods
      // below likewise give null or false for such objects instead of throwing.
      if ( pc is PersistenceCapable )
        return ((PersistenceCapable)pc).OpenAccessEnhancedGetPersistenceManager();
      else
        return null;
    }

    /// <summary>
    /// marks the provided field as dirty - normally called by the properties of the instance
    /// </summary>
    /// <param name="pc"></param>
    /// <param name="fieldName"></param>
    public static void makeDirty( Object pc, string fieldName)
    {
      if ( pc is PersistenceCapable )
        ((PersistenceCapable)pc).OpenAccessEnhancedMakeDirty(fieldName);
    }

    /// <summary>
    /// the id of the instance 
    /// </summary>
    /// <param name="pc"></param>
    /// <returns> the persistence object id </returns>
    public static Object getObjectId(Object pc)
    {
      return (pc is PersistenceCapable)?
        ((PersistenceCapable)pc).OpenAccessEnhancedGetObjectId() :
        null;
    }

    /// <summary>
    /// the id of the instance 
    /// </summary>
    /// <param name="pc"></param>
    /// <returns> the transactional object id </returns>
    public static Object getTransactionalObjectId(Object pc)
    {
      // This returns the same id as getObjectId. No separate transactional id is queried.
      return (pc is PersistenceCapable)?
        ((PersistenceCapable)pc).OpenAccessEnhancedGetObjectId() :
        null;
    }

    /// <summary>
    /// delivers wether the given instance is in a dirty state
    /// </summary>
    /// <param name="pc"></param>
    /// <returns></returns>
    public static bool isDirty( Object pc )
    {
      return (pc is PersistenceCapable)? ((PersistenceCapable)pc).OpenAccessEnhancedIsDirty() : false;
    }

    /// <summary> 
    /// is the pc in transactional state 
    /// </summary>
    /// <param name="pc"></param>
    /// <returns>true if the pc associated with one PM and
    /// tx is active and therefore you can make instance dirty</returns>
    public static bool isTransactional(Object  pc)
    { 
      return (pc is PersistenceCapable)? ((PersistenceCapable)pc).OpenAccessEnhancedIsTransactional() : false;
    }

    /// <summary>
    /// is the pc in persistent state 
    /// </summary>
    /// <param name="pc"></param>
    /// <returns> true if the pc is associated with one PM</returns>
    public static bool isPersistent(Object  pc)
    {
      return (pc is PersistenceCapable)?  
        ((PersistenceCapable)pc).OpenAccessEnhancedIsPersistent() : false;
    }

    /// <summary>
    /// is the pc a new instance
    /// </summary>
    /// <param name="pc"></param>
    /// <returns>true if the pc is associated with one PM and the flush operation is
    /// called, but the commit is still pending</returns>
    public static bool isNew(Object  pc)
    {
      return (pc is PersistenceCapable)?  
        ((PersistenceCapable)pc).OpenAccessEnhancedIsNew() : false;
    }

    /// <summary>
    /// is the pc deleted instance
    /// </summary>
    /// <param name="pc"></param>
    /// <returns>true if the pc is associated with one PM and the deletePC operation is
    /// called, but the commit is still pending</returns>
    public static bool isDeleted(Object pc)
    {
      return (pc is PersistenceCapable)?  
        ((PersistenceCapable)pc).OpenAccessEnhancedIsDeleted() : false ;
    }


    /// <summary>
    /// The class loader argument is ignored.
    /// </summary>
    public static PersistenceManagerFactory getPersistenceManagerFactory(Properties props, java.lang.ClassLoader cl)
    {
      PersistenceManagerFactory ret = getPersistenceManagerFactory(props);
      return ret;
    }

    /// <summary>
    /// Wraps the cause in this framework's exception type, which is located by reflection on
    /// BindingSupportImpl. Causes that are already of that type are returned unchanged. If the
    /// lookup fails, a plain RuntimeException is returned; in that path a null cause throws on
    /// ToString.
    /// </summary>
    public static java.lang.RuntimeException exc(String msg, java.lang.Throwable cause)
    {
      try {
        java.lang.Class bindingClass = java.lang.Class.forName(ROOT_PACKAGE + ".RT.BindingSupportImpl");
        java.lang.reflect.Method instanceGetter = bindingClass.getMethod("get_Instance", new java.lang.Class[] {});
        com.valvirel.spi.BindingSupportIfc bsi = (com.valvirel.spi.BindingSupportIfc) instanceGetter.invoke((System.Object) null, new System.Object[] {});
        if (bsi.isOwnException(cause))
        {
          // already our exception so just return it
          return (java.lang.RuntimeException)cause;
        } 
        else 
        {
             // With no message, the cause's message is reused so the wrapped exception is not left
             // without text.
             return msg==null && cause!=null?   
           bsi.exception(cause.getMessage(), cause):  
                bsi.exception(msg,cause);
        }
      } catch (Exception) {
        // something went wrong just do a simple generic exception
        return new java.lang.RuntimeException(msg + ":" + cause.ToString());
      }
    }

    public const String ROOT_PACKAGE = "OpenAccess";

    public virtual object MemberwiseClone() {
      ObjectImpl.clone(this);
      return base.MemberwiseClone();
    }

    public override String ToString() {
      return ObjectImpl.jloToString(this);
    }
  }
}
