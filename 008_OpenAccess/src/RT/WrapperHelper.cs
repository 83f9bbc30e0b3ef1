/*
 * Maps a type's full name to a boxed starting value used when a new item of a simple type has to
 * be created. The values are an empty string, a zero of the exact numeric type, true, a space, the
 * current time or a fresh Guid.
 */
using System;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{
internal sealed class WrapperHelper
  {
  	
	/// <summary>
	/// exc is the message prefix for unknown names: Create("System.Decimal", "Unsupported itemType
	/// found: ") throws NotImplementedException with message "Unsupported itemType found:
	/// System.Decimal".
	/// </summary>
	static internal Object Create(String fullname,String exc)
	  {
	    Object value=null;
	    
	    switch(fullname)
	      {
	        case "System.String":
	            {
	            value="";
	            break;
	            }
	        case "System.Boolean":
	           {
	           value=true; 
	           break;
	           }
	        case "System.Char":
	          {
	          value=' '; 
	          break;
	          }
	        case "System.Byte":
	          {
	           // Each numeric zero is cast to its own type so the boxed value has exactly the
	           // named type rather than Int32.
	           value=((Byte) 0);
	           break;
	          }
	        case "System.SByte":
	          {
	           value=((SByte) 0);
	           break;
	          }
	        case "System.Int16":
	          {
	           value=((Int16) 0);
	           break;
	          }
	        case "System.UInt16":
	          {
	           value=((UInt16) 0);
	           break;
	          }
	        case "System.Int32":
	          {
	           value=((Int32) 0);
	           break;
	          }
	        case "System.UInt32":
	          {
	           value=((UInt32) 0);
	           break;
	          }
	        case "System.Int64":
	          {
	           value=((Int64) 0);
	           break;
	          }
	        case "System.UInt64":
	          {
	           value=((UInt64) 0);
	           break;
	          }
	        case "System.Single":
	          {
	           value=0.0f;
	           break;
	          }
	        case "System.Double":
	          {
	           value=((Double) 0.0);
	           break;
	          }
	        case "System.DateTime":
	          {
	           // DateTime.Now and NewGuid give a different value on each call.
	           value=DateTime.Now; 
	           break;
	          }
	        case "System.Guid":
	          {
	           value=System.Guid.NewGuid(); 
	            break;
	          }
	        default:
	         {
	           throw new System.NotImplementedException(exc+fullname);
	         }
	      }
	    
	    return value;
	  }
  }
}
