using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{
/// <summary>
/// Shows an IDictionary as a list of KeyValuePair rows. The rows are copied once, in the
/// dictionary's enumeration order, when the wrapper is built.
/// </summary>
internal class Wrapper4IDictionary:IBindingList,IFinishNotification
  {

    /// <summary>
    /// Row snapshot. Value edits go only to the dictionary, so these rows
    /// can go stale.
    /// </summary>
    private ArrayList content=new ArrayList();
   
    IDictionary originalDictionary;
    
    Type keyType;

    Type valueType;
    
    KeyValuePair currentInsertion;
    
    IModifiable txnAllowsModification;
     
    //ListChanged support
    //
    private ListChangedEventHandler listChanged;
     
    #region General
   
    internal Wrapper4IDictionary(IDictionary originalDictionary,Type keyType,Type valueType,
    							 IModifiable txnAllows)
      {
      this.originalDictionary=originalDictionary;
      this.keyType=keyType;
      this.valueType=valueType;
      
      txnAllowsModification=txnAllows;
    
      IDictionaryEnumerator enumerator=originalDictionary.GetEnumerator();
     
      while(enumerator.MoveNext())
    	  content.Add(new KeyValuePair(this,enumerator.Key,enumerator.Value));

      }
   
     #endregion
   
     #region IBindingList API       
   
   
     public void AddIndex (PropertyDescriptor property)
       {
     	//Sorting not supported
     	throw new NotSupportedException();
       }
     
     public bool AllowNew
       {
       get
         {       
         return !this.originalDictionary.IsReadOnly && 
         	!keyType.IsAbstract &&
         	!valueType.IsAbstract &&
         	txnAllowsModification.Modifiable;
         }
       }
   
     public void ApplySort (PropertyDescriptor property, ListSortDirection direction)
       {
     	//Sorting not supported
     	throw new NotSupportedException();
       }
    
     public PropertyDescriptor SortProperty
       {
       get
         {
         //Sorting not supported
         throw new NotSupportedException();
         }
       }

     public int Find (PropertyDescriptor property, object key)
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
         return !this.originalDictionary.IsReadOnly && txnAllowsModification.Modifiable;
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
       // Like the other wrappers, the pending row is reported at the index after the existing
       // rows.
       int previousCount=this.content.Count;  
     
       currentInsertion=new KeyValuePair(this,GetDefaultKey(),this.GetDefaultValue());
     
       OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded,previousCount));

       return currentInsertion;
       }
       
    object GetDefaultKey() 
      {
      object newKey = null;

      // A string key is "newKey"; every other listed primitive key type gets its default value. Only
      // other types are built through a constructor.
      switch(keyType.FullName)
        {
        case "System.String": 
            {
    	    newKey = "newKey";
    	    break;
            }
        
        case "System.Boolean":
         {
       	    newKey = Activator.CreateInstance(keyType);
       	    break;
          }

        case "System.Char":
          {
          newKey = Activator.CreateInstance(keyType);
	        break;
          }

        case "System.Byte":
          {
           newKey = Activator.CreateInstance(keyType);
		        break;
          }

        case "System.SByte":
          {
           newKey = Activator.CreateInstance(keyType);
	        break;
          }

        case "System.Int16":
          {
    	    newKey = Activator.CreateInstance(keyType);
    	    break;
          }

        case "System.UInt16":
          {
    	    newKey = Activator.CreateInstance(keyType);
	        break;
          }

        case "System.Int32":
          {
           newKey = Activator.CreateInstance(keyType);
	        break;
          }

        case "System.UInt32":
          {
         	    newKey = Activator.CreateInstance(keyType);
    	    break;
          }

        case "System.Int64":
          {
           newKey = Activator.CreateInstance(keyType);
           break;
          }

        case "System.UInt64":
          {
           newKey = Activator.CreateInstance(keyType);
          break;
          }

        case "System.Single":
          {
           newKey = Activator.CreateInstance(keyType);
           break;
          }

        case "System.Double":
          {
	        newKey = Activator.CreateInstance(keyType);
	        break;
          }

        case "System.DateTime":
          {
	        newKey = Activator.CreateInstance(keyType);
	        break;
          }

        case "System.Guid":
          {
           newKey = Activator.CreateInstance(keyType);
           break;
            }
        default:
          {
          ConstructorInfo ci=keyType.
            GetConstructor(BindingFlags.Instance | 
                           BindingFlags.Public    |
                           BindingFlags.NonPublic,
                           null,
                           new Type [] {},null);
          // Types without a parameterless constructor cannot be given a default and throw.
          if(ci==null)
            throw new NotSupportedException("Type "+keyType.FullName+" not yet supported in ObjectView!");
          newKey=ci.Invoke(new Object [] {});
          break;
          }
        }
      
        // When the key already exists a listed primitive, date or guid key takes the next value of
        // its type; any other is replaced with "newKey1", "newKey2" and so on until one is free,
        // which can also swap a constructed key for a string. Throws when no key is free.
        int i=1;
        while(originalDictionary.Contains(newKey)) 
          {
          if(i > originalDictionary.Count)
            throw new NotSupportedException("No free key of type "+keyType.FullName+" in ObjectView!");
          newKey = keyType.IsPrimitive ? Convert.ChangeType(i, keyType, System.Globalization.CultureInfo.InvariantCulture)
            : keyType == typeof(DateTime) ? DateTime.MinValue.AddDays(i)
            : keyType == typeof(Guid) ? Guid.NewGuid()
            : (object) ("newKey"+i);
          i++;
          }
      return newKey;
	} 

	object GetDefaultValue() 
      {
      object newValue = null;

      // A string value is "newValue"; the other listed primitive value types get their default
      // value. Other types need a parameterless constructor.
      switch(valueType.FullName)
        {
        case "System.String": 
            {
    	    newValue = "newValue";
    	    break;
            }
        
        case "System.Boolean":
         {
       	    newValue = Activator.CreateInstance(valueType);
       	    break;
          }

        case "System.Char":
          {
          newValue = Activator.CreateInstance(valueType);
	        break;
          }

        case "System.Byte":
          {
           newValue = Activator.CreateInstance(valueType);
		        break;
          }

        case "System.SByte":
          {
           newValue = Activator.CreateInstance(valueType);
	        break;
          }

        case "System.Int16":
          {
    	    newValue = Activator.CreateInstance(valueType);
    	    break;
          }

        case "System.UInt16":
          {
    	    newValue = Activator.CreateInstance(valueType);
	        break;
          }

        case "System.Int32":
          {
           newValue = Activator.CreateInstance(valueType);
	        break;
          }

        case "System.UInt32":
          {
         	    newValue = Activator.CreateInstance(valueType);
    	    break;
          }

        case "System.Int64":
          {
           newValue = Activator.CreateInstance(valueType);
           break;
          }

        case "System.UInt64":
          {
           newValue = Activator.CreateInstance(valueType);
          break;
          }

        case "System.Single":
          {
           newValue = Activator.CreateInstance(valueType);
           break;
          }

        case "System.Double":
          {
	        newValue = Activator.CreateInstance(valueType);
	        break;
          }

        case "System.DateTime":
          {
	        newValue = Activator.CreateInstance(valueType);
	        break;
          }

        case "System.Guid":
          {
           newValue = Activator.CreateInstance(valueType);
           break;
            }
        default:
          {
          ConstructorInfo ci=valueType.
            GetConstructor(BindingFlags.Instance | 
                           BindingFlags.Public    |
                           BindingFlags.NonPublic,
                           null,
                           new Type [] {},null);
          if(ci==null)
            throw new NotSupportedException("Type "+valueType.FullName+" not yet supported in ObjectView!");
          newValue=ci.Invoke(new Object [] {});
          break;
          }
        }
      
      return newValue;
	} 

    
     public bool AllowEdit
       {
       get
         {
     	//Result of TXN
         return txnAllowsModification.Modifiable;
         }
       }
 
     public void RemoveIndex(PropertyDescriptor property)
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
         return this.originalDictionary.IsReadOnly;    
         }
       }

     public Object this[int index]
       {  
       get
          {
          // Index content.Count is the pending row. The pending row is not included in Count.
          if(currentInsertion!=null && index==content.Count)
            {
            return this.currentInsertion;  
            }
          else
            {
            Object o=content[index];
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
        // The row is removed from the snapshot first and then its key from the dictionary. A row
        // whose key was changed holds its new key.
        KeyValuePair deleteItem=(KeyValuePair) content[index];

        content.RemoveAt(index);
        originalDictionary.Remove(deleteItem.Key);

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
         return this.originalDictionary.IsFixedSize;  
         }
       }
   
    #endregion      
   
   #region ICollection API
   
     public bool IsSynchronized
       {
       get
         {
         return this.originalDictionary.IsSynchronized;  
         }
       }
     
     public int Count
       {
       get
          {
          return content.Count;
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
         return this.originalDictionary.SyncRoot;  
         }
       }
   #endregion
   
   #region IEnumerable
   //The Implementation is really Brain-dead, but the method is
   //only used for .net-Databinding
     
   public IEnumerator GetEnumerator()
     {
     return content.GetEnumerator();
     }
   #endregion  

   /// <summary>
   /// Renames a key in the dictionary and in its row. Returns false without changing anything when newKey
   /// already exists.
   /// </summary>
   internal bool KeyChange(Object oldKey,Object newKey)
     {
     //This wrapper is left open, i.e.
     //setting a new value or a new key changes directly to 
     //the undelying HashTable, but changes are not
     //reflected in the Hashtable.           
     //The key change replaces the row in the interal ArrayList
     if(originalDictionary.Contains(newKey))
       {
       return false; //error, SwingView will revert the the original key
       }
     // The value is read before the old key is removed, because after Remove the lookup would find
     // nothing.
     Object oldValue = originalDictionary[oldKey];
    	 originalDictionary.Remove(oldKey);
    	 originalDictionary[newKey] = oldValue;
    	 for(int i=0;i<content.Count;i++)
    	   {
    	   if(Object.Equals(((KeyValuePair) content[i]).Key,oldKey))
    	     {
    	     content[i]=new KeyValuePair(this,newKey,oldValue);
    	     break;
    	     }
    	   }
   	 return true;
     }
     
   internal void ValueChange(Object key,Object newValue)
     {
     //This wrapper is left open, i.e.
     //setting a new value or a new Key changes
     //directly to the underlying HashTable, but changes
     //are not reflected in the ArrayList.
     originalDictionary[key]=newValue;
     }  
     

	#region IFinishNotificationImplementation   
     /// <summary>
     /// Public because KeyValuePair calls it directly. A non-KeyValuePair argument throws
     /// InvalidCastException.
     /// </summary>
     public void Cancel(Object o)
        {
        KeyValuePair pair=(KeyValuePair) o;
        if(pair==currentInsertion)
          {
           currentInsertion=null;
           int previousCount=this.Count;  
           OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted,previousCount));
          }
        }

     public void Commit(Object o)
        {
        KeyValuePair pair=(KeyValuePair) o;
        if(pair==currentInsertion)
          {
          // The dictionary is written with the indexer rather than Add, so an existing equal key
          // is overwritten instead of throwing.
          this.originalDictionary[currentInsertion.Key]=currentInsertion.Value;
          
          //result is the index of the added item!
          int index=this.content.Add(currentInsertion);
          currentInsertion=null;
          OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded,index));
          }
        }

    #endregion
   
  /// <summary>
  /// A row of the dictionary view. EndEdit and CancelEdit from the grid drive Commit and Cancel,
  /// which act only when this pair is the pending insertion.
  /// </summary>
  internal class KeyValuePair:IEditableObject
     {
     private object key;
     private object val;
     private Wrapper4IDictionary owner;
     
     internal KeyValuePair(Wrapper4IDictionary owner, object key,object val)
       {
       this.key=key;
       this.val=val;
       this.owner=owner;
       }
     
     public object Key
      {
      get
        {
        return key;
        }
      }
      
    public object Value
      {
      get
        {
        return val;
        }
      }
      
    void IEditableObject.BeginEdit()
      {
      //Do nothing
      }


    void IEditableObject.CancelEdit()
        {
        owner.Cancel(this);
        }

    void IEditableObject.EndEdit()
        {
        owner.Commit(this);
        }
     }
  }
}
