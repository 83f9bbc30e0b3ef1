/*
 * Holds string attribute values in a public Hashtable by key. add throws on a duplicate key, and
 * getValue returns null for a missing one.
 */
namespace OpenAccess.xml;

using System.Collections;

public class Attributes
{
    public Hashtable attributes;

    public Attributes()
    {
        attributes = new Hashtable();
    }

    public virtual void add(string key, string value)
    {
        attributes.Add(key, value);
    }

    public virtual string getValue(string key)
    {
        return (string)attributes[key];
    }
}
