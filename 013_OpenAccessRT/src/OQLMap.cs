/*
 * Gives a Hashtable Java-style accessors and returns keys or values as copied arrays.
 */
using System;
using System.Collections;

namespace OpenAccess.RT
{
    internal sealed class OQLMap: System.Collections.Hashtable
    {
        public void put(Object k, Object v)
        {
            // Indexer assignment replaces the value of an existing key instead of throwing as Add
            // would.
            this[k] = v;
        }

        public Object get(Object k)
        {
            // A missing key yields null, so absent and null-valued keys look alike; containsKey
            // tells them apart.
            return this[k];
        }

        public Boolean containsKey(Object k)
        {
            return Contains(k);
        }

        public int size()
        {
            return Count;
        }

        public Object[] getValues()
        {
            Object[] result = new Object[Count];
            // Copying into a new array means later changes to the map leave the returned array
            // unchanged.
            this.Values.CopyTo(result, 0);
            return result;
        }

        public Object[] getKeys()
        {
            Object[] result = new Object[Count];
            this.Keys.CopyTo(result, 0);
            return result;
        }
    }
}
