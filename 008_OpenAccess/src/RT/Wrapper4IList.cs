/*
 * Presents a plain IList to .NET data binding as an IBindingList, with at most one pending new row
 * kept outside the list until it is committed. AddNew builds the new item, wraps it and announces
 * it at the index just past the stored items. The indexer, Count, CopyTo and GetEnumerator all
 * treat that pending row as the last element. Commit through IFinishNotification appends the
 * wrapped value to the list, Cancel drops it, and each raises ListChanged. Creating, removing and
 * editing are gated by the list's own read-only flag and by the IModifiable passed in.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;
using OpenAccess.SPI.dataobjects;
using System.Collections.Generic;

namespace OpenAccess.RT
{
internal class Wrapper4IList:IBindingList, IFinishNotification
  {
    //The backing list
    IList originalList;
     
    Type itemType;
     
    //The insertion item
     
    EditableObjectWrapper currentInsertion;
     
    /// <summary>
    /// Parameterless constructor of the item type, public or not. It stays null for primitive or
    /// abstract item types, which also turns AllowNew off.
    /// </summary>
    ConstructorInfo ci;
     
    /// <summary>
    /// Queried on every AllowNew, AllowRemove and AllowEdit call, so the answer follows its current
    /// state rather than a value taken at construction.
    /// </summary>
    IModifiable txnAllowsModification;
     
    //ListChanged support
    //
    private ListChangedEventHandler listChanged;
     
  #region General
   
    internal Wrapper4IList(IList originalList,Type itemType,bool isPrimitive,IModifiable txnAllows)
      {
      this.originalList=originalList;
      this.itemType=itemType;
       
      txnAllowsModification=txnAllows;
       
      // Primitive and abstract item types keep ci null. AddNew only invokes ci for item types
      // implementing PersistenceCapable.
      if(!isPrimitive && !itemType.IsAbstract)
          this.ci=itemType.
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
      // A new row needs a writable list and a found constructor. The constructor is required here
      // even though AddNew's other branch builds the item through WrapperHelper.
      return !this.originalList.IsReadOnly && this.ci!=null && this.txnAllowsModification.Modifiable;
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
       return !this.originalList.IsReadOnly && this.txnAllowsModification.Modifiable;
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
     // Copying the delegate first means a handler removed on another thread between the null check
     // and the call cannot leave a null to invoke.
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
            
     // Item types implementing PersistenceCapable are built with their own constructor and wrapped
     // for editing. Any other type gets a starting value from WrapperHelper, such as 0 for
     // System.Int32, held in a PrimitiveHolder, and unlisted types throw there.
     if(itemType.GetInterface(typeof(PersistenceCapable).FullName)!=null)
       {
       Object obj=ci.Invoke(new Object [] {});
       currentInsertion=new EditableObjectWrapper(obj,this);
       }
     else
       {
       Object obj=WrapperHelper.Create(itemType.FullName,"Unsupported itemType found: ");
       currentInsertion=new PrimitiveHolder(obj,this);
       }
        
     // The pending row is announced at the index it will be read from: with 3 stored items,
     // ItemAdded carries 3, and this[3] then returns the pending wrapper.
     int previousCount=0; 
     
     if(this.originalList!=null)
       previousCount=this.originalList.Count;
    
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
       return this.originalList.IsReadOnly;    
       }
     }

   public Object this[int index]
     {  
     get
        {
        // The pending row sits one past the last stored item; every other index is passed to the
        // backing list.
        if(currentInsertion!=null && index==this.originalList.Count)
          {
          return currentInsertion;  
          }
        else
          {
          Object o=originalList[index];
          return o;
          }
        }
     set
      {
      throw new NotSupportedException();
      }
     }
     
   public void RemoveAt (int index)
     {
      // Removal goes straight to the backing list and leaves a pending insertion untouched.
      this.originalList.RemoveAt(index);   
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted,index));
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
     //cannot delete -this-
     throw new NotSupportedException();
     }
     
     
   public bool Contains (Object value)
     {
     throw new NotSupportedException();
     }
     
     
   public void Clear()
     {
     //cannot delete -this-
     throw new NotSupportedException();
     }
     
   public int IndexOf(Object value)
     {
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
       return this.originalList.IsFixedSize;  
       }
     }
   
   #endregion      
   
   #region ICollection API
   
   public bool IsSynchronized
     {
     get
       {
       return this.originalList.IsSynchronized;  
       }
     }
     
   public int Count
     {
     get
        {
        // Counts the pending row as well, so 3 stored items plus a pending one gives 4.
        int count=this.originalList.Count;
          
        if(currentInsertion!=null)
          {
          count++;
          }
          
        return count;
        }
     }
     
   public void CopyTo (Array array, int index)
     {
     // The stored items fill array from index on, and the pending row's unwrapped Value goes right
     // after them.
     this.originalList.CopyTo(array,index);   

     if(currentInsertion!=null)
       {
       int position=index+this.originalList.Count;
       // With index 0 and 3 stored items the pending value needs position 3, so array must hold at
       // least 4 elements.
       if(array.Length<=position) 
         throw new ArgumentException(); //No space 
           
       array.SetValue(currentInsertion.Value,position);
       }
     } 
       
     
   public Object SyncRoot
     {
     get
       {
       return this.originalList.SyncRoot;  
       }
     }
   #endregion
   
   #region IEnumerable
   //The Implementation is really Brain-dead, but the method is
   //only used for .net-Databinding
     
   public IEnumerator GetEnumerator()
     {
       // Enumerates a copy taken now. It therefore sees the pending row as its Value rather than
       // as the wrapper the indexer returns, and later changes to the list do not reach it.
       int count=this.Count;

       Object[] array=new Object [count];
       
       this.CopyTo(array,0);
       
       return array.GetEnumerator();
     }
   #endregion  
   

   #region IFinishNotificationImplementation   
   
   void IFinishNotification.Cancel(Object o)
     {
     // Only the current pending row is acted on; a cancel for any other object is ignored.
     if(o==(Object) currentInsertion)
       {
       currentInsertion=null;
       // After clearing, the stored count equals the index the pending row occupied, so that is
       // the index reported as deleted.
       int previousCount=this.originalList.Count; 
       OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted,previousCount));
       }
     }

   void IFinishNotification.Commit(Object o)
     {
     // Only the current pending row is committed. Its unwrapped Value is appended to the backing
     // list, and the pending slot is cleared before listeners hear of it.
     if(o==(Object) currentInsertion)
       {
       //add the value, and return the new index  
       int index=this.originalList.Add(currentInsertion.Value);
       currentInsertion=null;
       // Raised as ItemChanged at the index IList.Add returned, which is where the committed value
       // now lives.
       OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged,index));
       }
     }
     
   #endregion
   
  } //end wrapper4Ilist

}
