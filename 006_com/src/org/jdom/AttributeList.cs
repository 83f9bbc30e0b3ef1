namespace org.jdom;

using java.util;

/// <summary>
/// A list of <code>Attribute</code>s.
/// <p>
/// This list has dynamic support for namespace handling.
/// Any time anything asks for the Namespace URI, this
/// list checks with it's parent.  If the parent exists,
/// it asks it's parent (and so on), until either one parent
/// returns a non-null Namespace URI, or no more parents exist.
/// <p>
/// By default, because a parent does exist, each Attribute
/// has a Namespace prefix and Namespace URI of empty string.
/// </summary>
public partial class AttributeList : AbstractList, java.util.List, java.io.Serializable
{
    private const int INITIAL_ARRAY_SIZE = 5;

    /// <summary> A count of the attributes. </summary>
    private int count = 0;

    private AttributeList() {}

    /// <summary> Creates a new attribute list with the specified parent.
    /// *INTERNAL*
    /// </summary>
    public AttributeList(Element parent)
    {
        this.parent = parent;
    }
    /// <summary> This will add an attribute to the end of the list without checking for
    /// duplicates and namespace clashes.  It's an efficient way to build an attribute
    /// list when it's known ahead of time there are no duplicates
    /// </summary>
    public void uncheckedAddAttribute(Attribute a)
    {
        // No parent, namespace or duplicate check is made, and the parent is assigned directly.
        // The caller must rule out duplicates and clashes.
        AttributeList al = this;

        a.parent = parent;
        al.ensureCapacity(count + 1);
        al.elementData[count++] = a;
        modCount++;
    }

    /// <summary>
    /// This will add the <code>Attribute</code> to the end of the
    /// list if it doesn't already exist (the same <code>Attribute</code>
    /// instance, or a <code>Attribute</code> with the same name but
    /// a different value can exist).
    /// </summary>
    /// <param name="obj"> <code>Attribute</code> to add
    /// @ returns the added attribute
    /// </param>
    public override bool add(object obj)
    {
        AttributeList al = this;
        // An attribute with the same name and namespace is replaced in place rather than appended;
        // either way the result is true. a is typed Attribute, so both calls bind to the Attribute
        // overloads, not back to the object ones.
        if (obj is Attribute) {
            Attribute a = (Attribute)obj;
            int i = al.indexOfDuplicate(a);
            if ( i < 0 ) {
                al.add(this.size(), a);
            }
            else {
                al.@set(i, a);
            }
        }
        else {
            if (obj == null) {
                throw new IllegalAddException("Cannot add null attribute");
            }
            throw new
                IllegalAddException("Class " + com.ms.vjsharp.lang.ObjectImpl.getClass(obj).getName() +
                                    " is not an attribute");

        }
        return true;
    }
    /// <summary>
    /// This will insert the <code>Attribute</code> if it doesn't already
    /// exist in the attribute list.
    /// </summary>
    /// <param name="index"> position to insert the attribute.
    /// </param>
    /// <param name="obj"> <code>Attribute</code> to insert.
    /// @ returns the inserted attribute
    /// </param>
    public override void add(int index, object obj)
    {
        AttributeList al = this;
        // Unlike add(object), a duplicate name and namespace is rejected here rather than
        // replaced.
        if (obj is Attribute) {
            Attribute a = (Attribute)obj;
            int i = al.indexOfDuplicate(a);
            if ( i >= 0 ) {
                throw new IllegalAddException(
                                    "Cannot add duplicate attribute");
            }
            else {
                al.add(index, a);
            }
        }
        else {
            if (obj == null) {
                throw new IllegalAddException("Cannot add null attribute");
            }
            throw new
                IllegalAddException("Class " + com.ms.vjsharp.lang.ObjectImpl.getClass(obj).getName() +
                                    " is not an attribute");

        }
        modCount++;
    }

    /// <summary>
    /// This will insert the <code>Attribute</code> if it doesn't already
    /// exist in the attribute list.
    /// </summary>
    /// <param name="index"> position to insert the attribute.
    /// </param>
    /// <param name="attribute"> <code>Attribute</code> to insert.
    /// @ returns the inserted attribute
    /// </param>
    public void add(int index, Attribute attribute)
    {
        // This overload checks no duplicates; the object overloads do that before calling it. All
        // checks run before setParent, so a failed add leaves list and attribute unchanged. index
        // may equal count, which appends.
        AttributeList f = this;
        if (attribute.getParent() != null) {
            throw new IllegalAddException(
                "The attribute already has an existing parent \"" +
                attribute.getParent().getQualifiedName() + "\"");
        }
        string reason = Verifier.checkNamespaceCollision(attribute, parent);
        if (reason != null) {
            throw new IllegalAddException(parent, attribute, reason);
        }
        if (index < 0 || index > count) {
            throw new java.lang.IndexOutOfBoundsException(
                                "Index: "+index+" Size: "+size());
        }
        attribute.setParent(parent);
        f.ensureCapacity(count + 1);
        // Example: with count 3 and index 1, slots 1..2 shift up to 2..3, then slot 1 is written.
        if (index == count) {
            elementData[count++] = attribute;
        } else {
            // We need to move existing data to a new location.
            // This is NOT a copy, the data move is VERY destructive.
            java.lang.System.arraycopy(elementData, index,
                             elementData, index + 1, count - index);
            elementData[index] = attribute;
            ++count;
        }
        modCount++;
    }

    /// <summary>
    /// This will add the contents of the specifed <code>Collection</code>
    /// to the end of this list.
    /// </summary>
    /// <param name="collection"> <code>Collection</code> to add.
    /// @ returns true
    /// </param>
    public override bool addAll(java.util.Collection collection)
    {
        // Appends by inserting at size() through the indexed addAll.
        return addAll(size(), collection);
    }

    /// <summary>
    /// This will remove all <code>Attribute</code>s from this list.
    /// </summary>
    public override void clear()
    {
        // Each attribute is detached before the array is dropped; the next add allocates a fresh
        // one. modCount changes even on an empty list.
        if (elementData != null) {
            for (int i = 0; i < count; ++i) {
                Attribute attribute = (Attribute)elementData[i];
                attribute.setParent((Element)null);
            }
            elementData = null;
            count = 0;
        }
        modCount++;
    }

    /// <summary> Guarantees the stored capacity of this object will be >=
    /// <code>minCapacity</code>.
    /// @param minCapacity
    /// </summary>
    private void ensureCapacity(int minCapacity)
    {
        // First allocation is max(minCapacity, 5). Growth is old*3/2+1, or minCapacity if larger,
        // so 5 becomes 8 and 8 becomes 13. Only the first count slots are copied.
        if (elementData == null) {
            AttributeList al = this;
            al.elementData = new Attribute[java.lang.Math.max(minCapacity, INITIAL_ARRAY_SIZE)];
        }
        else {
            int oldCapacity = elementData.Length;
            if (minCapacity > oldCapacity) {
                Attribute[] oldData = elementData;
                int newCapacity = (oldCapacity * 3)/2 + 1;
                if (newCapacity < minCapacity) {
                    newCapacity = minCapacity;
                }
                AttributeList al = this;
                al.elementData = new Attribute[newCapacity];
                java.lang.System.arraycopy(oldData, 0, elementData, 0, count);
            }
        }
    }

    /// <summary>
    /// This returns the <code>Attribute</code> at the specified index.
    /// </summary>
    /// <param name="index"> index of <code>Attribute</code> to return.
    /// @ returns <code>Attribute</code> at specified index.
    /// @throws  IndexOutOfBoundsException when index doesn't exist.
    /// </param>
    public override object @get(int index)
    {
        // Bounds are checked against count, not the array length; slots past count hold null.
        if (index < 0 || index >= count) {
            throw new java.lang.IndexOutOfBoundsException(
                              "Index: "+index+" Size: "+size());
        }
        return elementData[index];
    }

    /// <summary>
    /// This returns the <code>Attribute</code> that matches the provided name and
    /// Namespace or
    /// null if no match is found.
    /// </summary>
    /// <param name="name"> <code>String</code> name of <code>Attribute</code> to retrieve.
    /// </param>
    /// <param name="namespace"> Namespace of <code>Attribute</code> to retrieve.
    /// @ returns <code>Attribute</code> description with specified name and Namespace.
    /// </param>
    public object @get(string name, Namespace @namespace)
    {
        int index = indexOf( name, @namespace );
        return index < 0 ? null : elementData[index];
    }

    /// <summary>
    /// This will return the intenal location of an <code>Object</code>
    /// or -1 if the specificed name and Namespace is not in the list
    /// </summary>
    /// <param name="name"> <code>String</code> name of <code>Attribute</code> to search for.
    /// </param>
    /// <param name="namespace"> Namespace to qualify the attribute name.
    /// @ returns int representing the index where the
    /// <code>Attribute</code> was found. If the object was not
    /// found -1 is returned
    /// </param>
    public int indexOf(string name, Namespace @namespace)
    {
        // Matches on name and namespace only, ignoring value, and returns the first hit. A list
        // never given an array returns -1.
        if (elementData != null) {
            for (int i = 0; i < count; i++) {
                Attribute attribute = (Attribute)elementData[i];
                if (attribute.getName().Equals(name) && attribute.getNamespace().Equals(@namespace)) {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// This removes the specified <code>Attribute</code>.
    /// </summary>
    /// <param name="index"> index of <code>Attribute</code> to remove
    /// @ returns removed <code>Attribute</code>
    /// @throws IndexOutOfBoundsException when index doesn't exist
    /// </param>
    public override object @remove(int index)
    {
        if (index < 0 || index >= count) {
            throw new java.lang.IndexOutOfBoundsException(
                              "Index: "+index+" Size: "+size());
        }
        // The removed attribute is detached first. Example: with count 4 and index 1, slots 2..3
        // move down to 1..2, then the last slot is set to null so no reference to it is kept.
        Attribute attribute = (Attribute)elementData[index];
        attribute.setParent((Element)null);

        int numMoved = count - index - 1;
        if (numMoved > 0) {
            java.lang.System.arraycopy(elementData, index+1, elementData, index,
                             numMoved);
        }
        elementData[--count] = null;
        modCount++;
        return attribute;
    }

    /// <summary>
    /// This removes the <code>Attribute</code> with the specified Namespace and
    /// name.
    /// </summary>
    /// <param name="name"> <code>String</code> name of <code>Attribute</code> to remove.
    /// </param>
    /// <param name="namespace"> Namespace of <code>Attribute</code> to remove.
    /// @ returns if the remove succeeds
    /// </param>
    public bool remove(string name, Namespace @namespace)
    {
        int index = indexOf( name, @namespace );
        if (index < 0) {
            return false;
        }
        else {
            remove(index);
            return true;
        }
    }

    /// <summary>
    /// This sets the <code>Attribute</code> at the specified index.
    /// </summary>
    /// <param name="index"> position to set <code>Attribute</code>.
    /// </param>
    /// <param name="obj"> <code>Attribute</code> to set.
    /// @ returns the replaced attribute
    /// </param>
    public override object @set(int index, object obj)
    {
        AttributeList al = this;
        if (obj is Attribute) {
            Attribute a = (Attribute)obj;
            // A match at index itself is allowed, so an attribute can replace one with the same
            // name and namespace; a match elsewhere throws. a is typed Attribute, so the call
            // binds to the Attribute overload.
            int i = al.indexOfDuplicate(a);
            if ( i >= 0 && i != index ) {
                throw new IllegalAddException(
                                    "Cannot set duplicate attribute");
            }
            else {
                return al.@set(index, a);
            }
        }
        else {
            if (obj == null) {
                throw new IllegalAddException("Cannot add null attribute");
            }
            throw new IllegalAddException(
                                   "Class " + com.ms.vjsharp.lang.ObjectImpl.getClass(obj).getName() +
                                   " is not an attribute");
        }
    }

    /// <summary>
    /// This sets the <code>Attribute</code> at the specified index.
    /// </summary>
    /// <param name="index"> position to set <code>Attribute</code>.
    /// </param>
    /// <param name="attribute"> <code>Attribute</code> to set.
    /// @ returns the replaced attribute
    /// </param>
    public object set(int index, Attribute attribute)
    {
        // index must name an existing slot; set never appends. All checks run before the old
        // attribute is detached, so a failed set changes nothing. modCount is left alone because
        // the size does not change.
        if (index < 0 || index >= count) {
            throw new java.lang.IndexOutOfBoundsException(
                              "Index: "+index+" Size: "+size());
        }
        if (attribute.getParent() != null) {
            throw new IllegalAddException(
                "The attribute already has an existing parent \"" +
                attribute.getParent().getQualifiedName() + "\"");
        }
        string reason = Verifier.checkNamespaceCollision(attribute, parent);
        if (reason != null) {
            throw new IllegalAddException(parent, attribute, reason);
        }
        Attribute old = (Attribute)elementData[index];
        old.setParent((Element)null);

        elementData[index] = attribute;
        attribute.setParent(parent);
        return old;
    }

    /// <summary>
    /// This is used when adding/setting
    /// </summary>
    private int indexOfDuplicate(Attribute attribute) {

        // A duplicate is any attribute with the same name and namespace, whatever its value.
        int foundindex = -1;
        string name = attribute.getName();
        Namespace @namespace = attribute.getNamespace();
        foundindex = indexOf(name, @namespace);
        return foundindex;
    }

    /// <summary>
    /// This will return the size of the list.
    /// </summary>
    /// <returns>		int - number of <code>Attribute</code> objects.</returns>
    public override int size()
    {
        return count;
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
