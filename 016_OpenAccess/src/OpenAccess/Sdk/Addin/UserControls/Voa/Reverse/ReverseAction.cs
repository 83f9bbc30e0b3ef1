/*
 * Records what reverse engineering will do to the class generated for each database table: create,
 * remove, rename, update or cancel. Instances come from the Make factory methods. CalculateActions
 * reconciles the classes of a previous mapping against the newly mapped list, matching them by
 * table name. It rewrites actions in place and appends removals. MarkCancelled must run before
 * CalculateActions, which drops cancelled entries from the list it returns.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
  using System;
  using System.Collections;

  internal class ReverseAction
  {
    #region constants (actions)
    public static int CREATE = 1;
    public static int REMOVE = 2;
    public static int RENAME = 3;
    public static int UPDATE = 4;
    /// <summary>
    /// CANCEL is private, and CalculateActions strips every CANCEL entry before returning, so
    /// callers never see this value in its result.
    /// </summary>
    private static int CANCEL = 5;
    #endregion

    private int action;
    private string tableName;
    private string className;
    private string oldClassName;

    internal static ReverseAction MakeCreateAction(string tableName, string className)
    {
      return new ReverseAction(CREATE, tableName, className, null);
    }

    internal static ReverseAction MakeRemoveAction(string tableName, string oldClassName)
    {
      return new ReverseAction(REMOVE, tableName, null, oldClassName);
    }


    internal static ReverseAction MakeRenameAction(string tableName, string className, string oldClassName)
    {
      return new ReverseAction(RENAME, tableName, className, oldClassName);
    }


    private ReverseAction(int _action, string _tableName, string _className, string _oldClassName)
    {
      action = _action;
      tableName = _tableName;
      className = _className;
      oldClassName = _oldClassName;
    }

    internal int Action { get { return action; } }
    internal string TableName { get { return tableName; } }
    internal string ClassName { get { return className; } }
    internal string OldClassName { get { return oldClassName; } }


    private void Cancel()
    {
      action =  CANCEL;
    }

    private void Rename(string _oldClassName)
    {
      action = RENAME;
      oldClassName = _oldClassName;
    }

    /*
     * Calculate transitions from classes to reverseMapping
     */
    internal static ArrayList CalculateActions(ArrayList initialClasses, ArrayList mappedClasses)
    {
      // adjustments not neccessary if empty input mapping file
      if (initialClasses != null)
      {
        // calculate transitions
	      foreach (ReverseAction ams in initialClasses)
        {
          // Lookup is by table name alone, using case-sensitive ordinal Equals; class names are
          // compared afterwards to tell an update from a rename.
          ReverseAction mapped = ReverseAction.Find(mappedClasses, ams.TableName);
          // Example: initial table T with class A and no T in the mapped list gives a new remove
          // action for T with A as the old class name.
          if (mapped == null)
          {
            // class was removed from database
            mappedClasses.Add(ReverseAction.MakeRemoveAction(ams.TableName, ams.ClassName));
          } 
          else if(mapped.Action != CANCEL)
          {
            // class already on reverseMapping
            if (ams.ClassName.Equals(mapped.ClassName))
            {
              mapped.action = UPDATE;
            }
            else
            {
              // Example: initial T→A against mapped T→B becomes RENAME with old name A, while T→A
              // on both sides becomes UPDATE.
              mapped.action = RENAME;
              mapped.oldClassName = ams.ClassName;
            }
          }
        }
      }

      // delete cancelled classes
      for (int i = mappedClasses.Count - 1; i >= 0; i--)
      {
        // Counting down keeps RemoveAt from shifting entries that have not been visited yet.
        if( ((ReverseAction)mappedClasses[i]).Action == CANCEL)
          mappedClasses.RemoveAt(i); 
      }

      // The mapped list passed in is modified and returned, not copied.
      return mappedClasses;
    }

    internal static void MarkCancelled(ArrayList classes, string tableName)
    {
      // If the table is absent, Find returns null and the next line throws a
      // NullReferenceException.
      ReverseAction mapped = ReverseAction.Find(classes, tableName);
      mapped.action = CANCEL;
    }

    private static ReverseAction Find(ArrayList list, string tableName)
    {
      foreach(ReverseAction ams in list)
      {
        if(ams.TableName.Equals(tableName))
          return ams;
      }
      return null;
    }
  }
}
