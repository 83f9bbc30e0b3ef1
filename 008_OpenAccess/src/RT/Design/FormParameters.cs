using System;
using System.Collections;

namespace OpenAccess.RT.Design
{
  /// <summary>
  /// Summary description for FormParameters.
  /// </summary>
  public class FormParameters{
    bool updating;
    ArrayList components;
    ArrayList persclasses;
    int selectedComponentIndex = 0;
    int selectedClassIndex = 0;

    public FormParameters(){
    }

    public FormParameters(ArrayList list){
      Init(list);
    }

    public void Init(ArrayList list){
	  // A null list leaves components as it was, which is null for a new instance.
	  if (list != null){
        components = DesignHelper.BuildKeyDataList(list);
        components.Insert(0, new KeyDataAsStringAndObject("<none>", null));
        if (components.Count == 1) selectedComponentIndex = 0;
		else selectedComponentIndex = 1;
      }
      try{
        persclasses = new ArrayList(PersistentClassesProvider.GetClassesSorted());
      }catch(Exception){
        persclasses = DesignHelper.BuildKeyDataList(null);
      }
	  // The placeholder keeps the root type box from being empty. It carries null data.
	  if ( persclasses.Count == 0 ) 
		  persclasses.Add(new KeyDataAsStringAndObject("<empty, please compile project first>",null));
      selectedClassIndex = 0;
    }    

    public bool Updating{
      get{
        return updating;
      }set{
        updating = value;
      }
    }

    public int SelectedComponentIndex{
      get{
        return selectedComponentIndex;
      }set{
        selectedComponentIndex = value;
      }
    }

    public object SelectedComponent{
      get{
        try{
          // A null list or an index out of range throws here. The catch turns that into a null
          // result.
          KeyDataAsStringAndObject dict = (KeyDataAsStringAndObject)components[selectedComponentIndex];
          return dict.Value;
        }catch(Exception e){
          e.ToString();
        }
        return null;
      }
      set{
        selectedComponentIndex = 0;
        if (value != null && components != null){
          System.ComponentModel.Component comp = value as System.ComponentModel.Component;
          if (comp != null){
            int i = 0;
            foreach (Object obj in components){
              KeyDataAsStringAndObject dict = (KeyDataAsStringAndObject)obj;
              // Matching is by the component's site name against the entry key, so a component
              // without a Site never matches.
              if (comp.Site != null && dict.Key.Equals(comp.Site.Name)){
                selectedComponentIndex = i;
                break;
              }
              i++;
            }
          }
        }
      }
    }

    public int SelectedClassIndex{
      get{
        return selectedClassIndex;
      }set{
        selectedClassIndex = value;
      }
    }

    public object SelectedClass{
      get{
        // A combo box with no selection reports -1, which gives null here.
        if (selectedClassIndex >= 0){
          try{
            return PersistentClassesProvider.Value(persclasses[selectedClassIndex]);
          }catch(Exception e){
            e.ToString();
          }
        }
        return null;
      }
      set{
        selectedClassIndex = 0;
        if (value != null && persclasses != null){
          System.Type type = value as System.Type;
          if (type != null){
            int i = PersistentClassesProvider.IndexOf(type.FullName, persclasses);
            // An unmatched type leaves index 0, the first class in the list.
            if (i != -1) selectedClassIndex = i;
          }
        }
      }
    }

    /// <summary>
    /// Typed as object so it can be assigned directly as a combo box DataSource.
    /// </summary>
    public object Components{
      get{
        return components;
      }
    }

    public object Persclasses{
      get{
        return persclasses;
      }
    }


  } // end class FormParameters

  public class FormOVParameters: FormParameters{
    public FormOVParameters(ArrayList _components){
      Init(_components);
    }
  }
}
