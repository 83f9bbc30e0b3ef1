using OpenAccess.Reflect;

namespace OpenAccess.SPI.dataobjects
{
/**
	*
	* Apart from the class java.util.EventObject, this class is the public interface for event handling
	* according to JavaBeans.
	*/
[System.CLSCompliant(false)]
public class RegisterClassEvent : java.util.EventObject
{   
    /**
     * <p>The registered class.</p>
     */
    public Class pcClass;
    /**
     * <p>The registered field names of the pcClass.</p>
     */
    public string[] fieldNames;
    /**
     * <p>The registered field types of the pcClass.</p>
     */
    public Class[] fieldTypes;
    /**
     * <p>The registered field flags of the pcClass. A field flag is a byte and a combination of
     * OpenAccess.SPI.dataobjects.PersistenceCapable.PRIMARY_KEY,
     * OpenAccess.SPI.dataobjects.PersistenceCapable.WHEN_PERSISTENT and
     * OpenAccess.SPI.dataobjects.PersistenceCapable.WHEN_DIRTY
     * encoded in a combination of two bits per field.
     */
    public sbyte[] fieldFlags;
    /**
     * <p>The registered persistence capable superclass of the pcClass.</p>
     * <p>Determined by the datamodel or the calculation of the persistence
     * capable superclass.</p>
     */
    public Class persistenceCapableSuperclass;
    
    /**
     * <p>Creates the event for a registered class.</p>
     */
    public RegisterClassEvent(OpenAccess.RT.PersistentClassesRegistry helper, Class registeredClass,
        string[] fieldNames, Class[] fieldTypes, sbyte[] fieldFlags,Class persistenceCapableSuperclass )
        : base(helper)
    {
        // The arrays are stored as given, not copied, so listeners share them with the caller and
        // any later change by either side is visible to both.
        this.pcClass = registeredClass;
        this.fieldNames = fieldNames;
        this.fieldTypes = fieldTypes;
        this.fieldFlags = fieldFlags;
        this.persistenceCapableSuperclass = persistenceCapableSuperclass;
    }
    
    /**
     * <p>Returns the registered class of this event.
     * @return the registered class.
     */
    public virtual Class getRegisteredClass()
    {
        // Returns the field as stored; the getters do no null checks or copying.
        return this.pcClass;
    }

     /**
     * <p>Returns the registered field names of the pcClass.</p>
     * @return the registered field names.
     */
    public virtual string[] getFieldNames()
    {
        return this.fieldNames;
    }

     /**
     * <p>Returns the registered field types of the pcClass.</p>
     * @return the registered field types.
     */
    public virtual Class[] getFieldTypes() 
    {
        return this.fieldTypes;
    }

     /**
     * <p>The registered field flags of the pcClass. A field flag is a byte and a combination of
     * OpenAccess.SPI.dataobjects.PersistenceCapable.PRIMARY_KEY,
     * OpenAccess.SPI.dataobjects.PersistenceCapable.WHEN_PERSISTENT and
     * OpenAccess.SPI.dataobjects.PersistenceCapable.WHEN_DIRTY
     * encoded in a combination of two bits per field.</p>
     * @return the registered field flags of the pcClass.
     */
    public virtual sbyte[] getFieldFlags() 
    {
        // The array is handed out directly, so a listener that writes into it changes the flags
        // every other listener sees.
        return this.fieldFlags;
    }

     /**
     * <p>Returns the registered persistence capable superclass of the pcClass.</p>
     * @return the registered persistence capable superclass.
     */
    public virtual Class getPersistenceCapableSuperclass() 
    {
        // May be null when the registered class has no persistence capable superclass.
        return this.persistenceCapableSuperclass;
    }

    /**
     * <p>Provided for protection against cloning.</p>
     */
    public override object MemberwiseClone()
    {
        // The J# clone helper runs first so that its cloning rules apply before the .NET shallow
        // copy is made; if it throws, no copy is returned.
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
}
}
