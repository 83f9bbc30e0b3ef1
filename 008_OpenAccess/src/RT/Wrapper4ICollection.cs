using System;
using System.Collections;

namespace OpenAccess.RT
{
/// <summary>
/// Bindable view of a collection that is not a list (a queue, a stack, ...): its elements, in
/// enumeration order, as a read-only list. Rows can be edited but not added or removed.
/// </summary>
internal class Wrapper4ICollection:Wrapper4IList
  {
    internal Wrapper4ICollection(ICollection originalCollection,bool isPrimitive,IModifiable txnAllows)
      : base(ArrayList.ReadOnly(new ArrayList(originalCollection)),typeof(Object),isPrimitive,txnAllows)
      {
      }
  }
}
