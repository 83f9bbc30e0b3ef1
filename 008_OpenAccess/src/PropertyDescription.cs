/*
 * Immutable, serializable record of one property: its name, its type name, the item, key and value
 * type names used for collections and dictionaries, and a read-only flag, all fixed at
 * construction.
 */
using System;namespace OpenAccess.RT{
[Serializable]  
public class PropertyDescription {
	private string name;
	private string typeName;
	private string itemTypeName;
	private string keyTypeName;
	private string valueTypeName;
	private bool readOnly;


	/// <summary>
	/// Only code in the same assembly can construct it, and no argument is checked.
	/// </summary>
	internal PropertyDescription(string name, string tname,string itname,string ktname,string vtname,bool roFlag){
		this.name=name;
		this.typeName=tname;
		this.itemTypeName=itname;
		this.keyTypeName=ktname;
		this.valueTypeName=vtname;
		this.readOnly=roFlag;
	}

	public string Name {
		get{
			return name;
		}
	}

	public string TypeName {
		get{
			return typeName;
		}
	}
	public string ItemTypeName {
		get{
			return itemTypeName;
		}
	}
	public string KeyTypeName {
		get{
			return keyTypeName;
		}
	}
	public string ValueTypeName {
		get{
			return valueTypeName;
		}
	}

	public bool IsReadOnly{
		get{
			return readOnly;
		}
	}
}
}
