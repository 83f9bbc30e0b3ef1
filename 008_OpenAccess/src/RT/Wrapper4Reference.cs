/*
 * Shows one reference-typed property of an owner object to data binding as a list of zero or one
 * item, plus at most one pending new object. The property's value is read once at construction
 * into origReference. Every later write (indexer set, RemoveAt, Commit) updates both origReference
 * and the property. AddNew creates an instance through the property type's parameterless
 * constructor, Commit stores it in the property and Cancel discards it. Sorting, searching,
 * enumeration and copying are not available.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{
[TypeConverterAttribute(typeof(TypeConverterImpl))]
internal class Wrapper4Reference:IBindingList,IFinishNotification
  {
    /// <summary>
    /// Object whose property is shown; every write goes through propertyInfo.SetValue on it.
    /// </summary>
    private Object owner;
    //The insertion item
    object origReference;
    /// <summary>
    /// Pending new object between AddNew and Commit or Cancel; null when none is pending.
    /// </summary>
    EditableObjectWrapper currentInsertion;
     
    PropertyInfo propertyInfo;
    /// <summary>
    /// Parameterless constructor of the property type, public or not. It is null for abstract or
    /// value types, which keeps AllowNew false.
    /// </summary>
    ConstructorInfo ci;
     
    IModifiable txnAllowsModification;
     
    //ListChanged support
    //
    private ListChangedEventHandler listChanged;
     
  #region General
   
    internal Wrapper4Reference(Object owner, PropertyInfo propertyInfo,IModifiable txnAllows)
      {
      this.owner=owner;
      this.propertyInfo=propertyInfo;
      // The property is read only here, so this wrapper does not see changes other code makes to
      // it later.
      this.origReference=propertyInfo.GetValue(owner,null);
       
      txnAllowsModification=txnAllows;
       
      if(!propertyInfo.PropertyType.IsAbstract && 
         !propertyInfo.PropertyType.IsValueType)
          ci=propertyInfo.PropertyType.
            GetConstructor(BindingFlags.Instance | 
                           BindingFlags.Public    |
                           BindingFlags.NonPublic,
                           null,
                           new Type [] {},null);                                    
      }
   
   #endregion
   
   #region IBindingList API       
   
   
   public void AddIndex (System.ComponentModel.PropertyDescriptor property)
     {
     //Sorting not supported
     throw new NotSupportedException();
     }
     
   public bool AllowNew
     {
     get
        {
        // A new object may only be made while the property is empty, so the list never holds more
        // than one committed item.
        return this.origReference==null && 
               propertyInfo.CanWrite && 
               this.ci!=null && 
               this.txnAllowsModification.Modifiable;
        }
     }
   
   public void ApplySort (System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
     {
     //Sorting not supported
     throw new NotSupportedException();
     }
    
   public System.ComponentModel.PropertyDescriptor SortProperty
     {
     get
       {
       //Sorting not supported
       throw new NotSupportedException();
       }
     }

   public int Find (System.ComponentModel.PropertyDescriptor property, object key)
     {
     //Sorting not supported
     throw new NotSupportedException();
     }
   
   ///
   /// Sorting is not supported
   ///      
   public bool SupportsSorting
     {
     get
       {
       return false;
       }
     }
      
   public bool IsSorted
     {
     get
       {
       return false;
       }
     }
   
   /// <summary>
   ///  Allows RemoveAt and Remove
   /// </summary>
   public bool AllowRemove
     {
     get
        {
        // Removal sets the property to null, which needs a writable property of a reference type
        // that currently holds something.
        return this.origReference!=null && 
        	   propertyInfo.CanWrite && 
               !propertyInfo.PropertyType.IsValueType &&
               this.txnAllowsModification.Modifiable;
        }
     }
     
   public bool SupportsSearching
   	 {
   	 get
   	   {
   	   return false;
   	   }
   	 }
     
   public ListSortDirection SortDirection
     {
     get
        {
         //No sorting 
       return ListSortDirection.Ascending;
       }
     }

   public event ListChangedEventHandler ListChanged
     {    
     [MethodImplAttribute(MethodImplOptions.Synchronized)] 
     add 
       {
       listChanged+=value;
       }
     [MethodImplAttribute(MethodImplOptions.Synchronized)] 
     remove
       {
       listChanged-=value;
       }
     }
       
   void OnListChanged(ListChangedEventArgs ev) 
     {
     ListChangedEventHandler ev2 = listChanged;
     if (ev2 != null) 
       {
       ev2(this,ev);
       }
     }

   public bool SupportsChangeNotification
     {
     get
       {
       return true;
       }
     }
            
   public void RemoveSort ()
     {
     //Sorting not supported
     throw new NotSupportedException();
     }
   
   public Object AddNew()
     {    
     // Taken before the pending row exists, so it is the pending row's index: 0 when the property
     // is empty, as AllowNew requires.
     int previousCount=this.Count;  
   
     // Relies on ci, which is null unless the conditions checked in AllowNew hold.
     Object obj=ci.Invoke(new Object [] {});
   
     currentInsertion=new EditableObjectWrapper(obj,this);
   
     OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded,previousCount));

     return currentInsertion;
     }
   
   
   public bool AllowEdit
     {
     get
       {
     	//Result of TXN
       return txnAllowsModification.Modifiable;
       }
     }
 
   public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
     {
     //Sorting not supported
     throw new NotSupportedException();
     }
   #endregion
   
   #region IList API       
   public bool IsReadOnly
     {
     get
       {
       return false;    
       }
     }
   
   void checkIndex(int index)
     {
     //Now no checks needed!
     }
     
   public Object this[int index]
     {  
     get
       {
       checkIndex(index);    
       // Index 0 is the stored reference when there is one. Every other index, and index 0 when
       // the property is empty, yields the pending wrapper, which may be null.
       if(index==0 && this.origReference!=null)
         {
         return this.origReference;
         }
       else
         {
         return currentInsertion;  
         }
      }
     set
       {
       checkIndex(index);
       // The value must be an EditableObjectWrapper. Its wrapped object is stored in both the
       // field and the property, whatever the index.
       origReference=((EditableObjectWrapper) value).Value;  
       propertyInfo.SetValue(owner,origReference,null);
       }
     }
     
   public void RemoveAt (int index)
     {
      // Ignores index, since the list holds at most one committed item, and reports the deletion
      // at position 0.
      origReference=null;
      propertyInfo.SetValue(owner,origReference,null);
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted,0,-1));
     }
     
     
   public void Insert (int index, Object value)
     {
     //Cannot insert:
     //1.For set element -this-
     //2.You have to use AddNew to add a value 
     throw new NotSupportedException();
     }
     
     
   public void Remove(Object value)
     {
     // Compares by reference identity, so only the very object held in the property is removed;
     // anything else is ignored.
     if(this.origReference==value)
       {  
         this.RemoveAt(0);
       }
     }
     
     
   public bool Contains (Object value)
     {
     // Reference identity only, against the stored value.
     return this.origReference==value;    
     }
     
     
   public void Clear()
     {
     //cannot delete -this-
     throw new NotSupportedException();
     }
     
   public int IndexOf(Object value)
     {
     //would always be 0 or 1, so useless
     throw new NotSupportedException();
     }
     
     
   public int Add(Object value)
     {
     //You have to use AddNew to add a value
     throw new NotSupportedException();
     } 
     
   public bool IsFixedSize
     {
     get
       {
       return false;  
       }
     }
   
   #endregion      
   
   #region ICollection API
   
   public bool IsSynchronized
     {
     get
       {
       return false;  
       }
     }
     
   public int Count
     {
     get
        {
        // Zero or one for the stored reference, plus one for a pending row: an empty property with
        // an AddNew in progress gives 1.
        int count;
        
        if(this.origReference==null)
          {
          count=0;
          }
        else
          {
          count=1;
          }
          
        if(currentInsertion!=null)
          {
          count++;
          }
          
        return count;
        }
     }
     
   public void CopyTo (Array array, int index)
     {
     throw new NotSupportedException();
     } 
       
     
   public Object SyncRoot
     {
     get
       {
       return null;  
       }
     }
   #endregion
   
   #region IEnumerable
     
   public IEnumerator GetEnumerator()
     {
     throw new NotSupportedException();
     }
   #endregion  
   

   #region IFinishNotificationImplementation   
   
   void IFinishNotification.Cancel(Object o)
     {
     if(o==(Object) currentInsertion)
       {
       currentInsertion=null;
       // Read after clearing, so it equals the index the pending row had: 0 for an empty property.
       int previousCount=Count;  
       OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted,previousCount));
       }
     }

   void IFinishNotification.Commit(Object o)
     {
     if(o==(Object) currentInsertion)
       {
       // Read while the pending row still counts, so Count-1 is its index. With the property
       // empty, as AllowNew requires, this is 0, and it is reported as ItemChanged.
       int previousCount=Count-1;
       // The new object replaces the stored reference and is written to the owner's property
       // before the pending slot is cleared.
       this.origReference=this.currentInsertion.Value;
       this.propertyInfo.SetValue(owner,origReference,null);
       this.currentInsertion=null;
       OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged,previousCount));
       }
     }
     
   #endregion
   
   #region Overridden Enumeration
   public override string ToString()
     {
     // A pending object takes precedence over the stored reference in the text, and a missing
     // value shows as <null>.
     if(currentInsertion!=null)
       {
        if(currentInsertion.Value!=null) 
          {
          return currentInsertion.Value.ToString();
          }
        else
          {
          return "<null>"; 
          }
       }   
       
     if(origReference!=null)
       {
       return origReference.ToString();
       }
     else
       {
       return "<null>";    
       }
     }
   #endregion
   
  }
}
