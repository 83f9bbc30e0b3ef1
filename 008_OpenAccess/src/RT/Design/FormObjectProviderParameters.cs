/*
 * Holds the ObjectProvider dialog's choices: helper type names with the selected index, the scope
 * flag, result type, statements, named set and request names. The constructor loads only the
 * persistent classes. The string getters call InitObjectProvider, which replaces null strings with
 * defaults before returning them.
 */
namespace OpenAccess.RT.Design
{
	/// <summary>
	/// Parameter für den ObjectProvider-Dialog.
	/// </summary>
	public class FormObjectProviderParameters: FormParameters{
      string[] helperTypeNames;
	  int helperTypeIndex = 0;
      bool usePrivateScope;
	  string resultType = null;
	  string selectStatement = null;
	  string whereCondition = null;
	  string namedSetName = null;
	  string requestName = null;
	  string[] reqNames = null;
	  /// <summary>
	  /// A value of -1 means no request name is chosen. RaiseDialog copies a request name only when
	  /// this index is zero or more.
	  /// </summary>
	  int reqNamesIndex = -1;

	  public FormObjectProviderParameters(){
		// Passing null skips the component list, so Components stays null here.
		Init(null);
		InitObjectProvider();
	  }

	  /// <summary>
	  /// Besides filling null strings, each call sets helperTypeIndex back to 0 and usePrivateScope
	  /// back to true. The string getters below call it, so reading them resets both values too.
	  /// </summary>
	  public void InitObjectProvider(){
		helperTypeIndex = 0;
		usePrivateScope = true;
		if(selectStatement == null){
			selectStatement = "SELECT * FROM %AliasName%Extent AS x";
		}
		if(whereCondition == null){
			whereCondition = "SELECT * FROM %AliasName%Extent AS x";
		}
		if(namedSetName == null){
			namedSetName = "";
		}
		if(requestName == null){
			requestName = "";
		}
	  }

	  public string[] HelperTypeNames{
		get{
		  return helperTypeNames;
		}set{
		  helperTypeNames = value;
		  // A null or empty array becomes a one-entry placeholder, so after any set the array has
		  // at least one element and index 0 is valid.
		  if (helperTypeNames == null || helperTypeNames.Length == 0) 
		  helperTypeNames = new string[] {"<empty, please enable and compile project first>"}; 
		}
	  }
	  
	  public int HelperTypeNamesIndex{
		get{
		  return helperTypeIndex;
		}set{
		  helperTypeIndex = value;
		}
	  }

	  public string[] ReqNames{
		get{
		  return reqNames;
		}set{
		  reqNames = value;
		}
	  }
	  
	  public int ReqNamesIndex{
		get{
		  return reqNamesIndex;
		}set{
		  reqNamesIndex = value;
		}
	  }

	  public bool UsePrivateScope{
		get{
		  return usePrivateScope;
		}set{
		  usePrivateScope = value;
		}
	  }
      
	  public string ResultType{
		get{
		  return resultType;
		}set{
		  resultType = value;
		}
	  }

      
      public string SelectStatement{
		get{
		  // A fresh instance returns the default query text because the null field was filled
		  // here.
		  InitObjectProvider();
		  return selectStatement;
		}set{
		  selectStatement = value;
		}
	  }
      

	  public string WhereCondition{
		get{
		  InitObjectProvider();
		  return whereCondition;
		}set{
		  whereCondition = value;
		}
	  }

	  public string NamedSetName{
		get{
		  InitObjectProvider();
		  return namedSetName;
		}set{
		  namedSetName = value;
		}
	  }

	  public string RequestName{
		get{
		  InitObjectProvider();
		  return requestName;
		}set{
		  requestName = value;
		}
	  }

	}
}
