/*
 * Hashtable whose keys match only when they are the same object. Hashing uses
 * java.lang.System.identityHashCode and equality uses reference comparison, so Equals and
 * GetHashCode overrides are ignored.
 */
using System.Collections;
using java.lang;
namespace OpenAccess.RT{
		/// <summary>
		/// calcHash based on identity
		/// </summary>
		internal sealed class PointerHashtable: Hashtable{


			internal PointerHashtable() : base(){}
			internal PointerHashtable(int s) : base(s){}

			protected  override int GetHash(object obj){
				return java.lang.System.identityHashCode(obj);
			}
			protected override bool KeyEquals (object obj1, object obj2)
			{
				#pragma warning disable 183
				return  obj1 == obj2;
				#pragma warning restore 183
			}
		}
}
