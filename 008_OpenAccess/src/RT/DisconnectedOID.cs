/*
 * An object ID that holds its key as a string together with a backend code and an optional id
 * class name. Backend 1 keeps the key text and the key object's class name, backend 2 keeps the
 * text with the number after '#' zeroed, and backend 3 marks a temporary id built from a counter
 * and a container id. It round-trips through binary serialization via ISerializable and through
 * the Identifier text form "(backend,idClass,str)". Equality compares these parts, and it also
 * matches foreign IObjectId values by their string form. The hash is cached lazily, and once
 * cached the Identifier can no longer be reassigned.
 */
using System;
using java.io;
using OpenAccess;
using OpenAccess.RT;
using System.Xml.Serialization;

namespace OpenAccess.RT {
    /**
     * An OID which can be used with a DisconnectedStateManager.  To work
     * with a specific OfflineRepository this should not be used and the
     * OID should come from the PersistenceManager via oidFromIdentityAsString.
     *
     * WARNING: implementation may change in future.
     */

    [Serializable()]
    [XmlTypeAttribute]
    public sealed class DisconnectedOID : IObjectId, java.io.Serializable, System.Runtime.Serialization.ISerializable {
        private string str;
        private sbyte backend;
        private string idClass;
        /// <summary>
        /// Zero means not yet computed; it is neither serialized nor restored, so a deserialized
        /// OID recomputes it.
        /// </summary>
        [NonSerialized]
        private int hc;

        public DisconnectedOID(object x, bool jdbc) {
            this.str = x.ToString();
            if (jdbc) {
                backend = 1;
                idClass = x.GetType().FullName;
            }
            else {
                backend = 2;
                //
                // Zero out the pk - the OID is supposedly sufficient to
                // identify the object.  We'll let the server sort it out.
                //
                int nx = str.IndexOf("#");
                // Replaces everything from after '#' up to the next ',' (or ')' when there is no
                // comma) with "0": "A#57,B" has '#' at 1 and ',' at 4, giving "A#" + "0" + ",B" =
                // "A#0,B". Text already showing '0' after '#' is kept.
                if (nx >= 0 && str[nx + 1] != '0') {
                    int j = str.IndexOf(",", nx);
                    if (j < 0)
                        j = str.IndexOf(")", nx);
                    String ns = str.Substring(0, nx + 1) + "0" + str.Substring(j);
                    str = ns;
                }

            }
        }

        /// <summary>
        /// Leaves every field null or zero, so the Identifier setter can fill them in afterwards.
        /// </summary>
        internal DisconnectedOID() {
        }

        /// <summary>
        /// Writes the same three names that the deserialization constructor reads back; the cached
        /// hash is left out.
        /// </summary>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            info.AddValue("str", str);
            info.AddValue("backend", backend);
            info.AddValue("idClass", idClass);
        }
        internal DisconnectedOID(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            this.str = (string) info.GetValue("str", typeof(string));
            this.backend = (sbyte) info.GetValue("backend", typeof (sbyte));
            this.idClass = (string) info.GetValue("idClass", typeof(string));
        }

        public DisconnectedOID(int tmp, String containerID) {
            //
            // I'm afraid it's all-or-nothing at present with the mixing
            // of interfaces on the OID.
            //
            this.backend = 3;
            // Concatenates the counter digits and the container id, so 5 and "C1" give "5C1";
            // idClass stays null.
            this.str = "" + tmp + containerID;
        }

        public override int GetHashCode() {
            // Computed from str on first use and cached from then on.
            if (hc == 0) {
                hc = str.GetHashCode();
            }
            return hc;
        }

        public override bool Equals(object obj) {
            if (obj == null)
                return false;

            DisconnectedOID oid = obj as DisconnectedOID;
            if(oid != null) {
                // The cached hashes serve as a quick reject before backend, idClass and the key
                // text are compared.
                if (oid.GetHashCode() != GetHashCode())
                    return false;
                if (oid.backend != backend)
                    return false;
                if (oid.idClass != idClass)
                    return false;
                return str.Equals(oid.str);
            }
            else if (obj is IObjectId && backend != 3) {
                if (backend == 1) {
                    return obj.GetType().FullName.Equals(idClass) && (obj.ToString()).Equals(str);
                }
                else {
                    return (obj.ToString()).Equals(str);
                }
            }
            return false;
        }

        public override string ToString() {
            return str;
        }

        internal bool isTemporary() {
            return (this.backend == 3);
        }

        /// <summary>
        /// Rebuilds the application id by resolving idClass and calling its single-string
        /// constructor with the key text. Java Throwables caught there are rethrown as the result
        /// of findCause. Returns null whenever idClass is null, which the constructors leave so for
        /// backends 2 and 3.
        /// </summary>
        public object appId() {
            if (idClass != null) {
                Type c = RT.ClassHelper.forName(idClass).ToType();
                try {
                    System.Reflection.ConstructorInfo ci = c.GetConstructor(new Type[] { typeof(string) });
                    return ci.Invoke(new object[] { this.str });
                }
                catch(java.lang.Throwable lt) {
                    throw BindingSupportImpl.Instance.findCause(lt);
                }
            }
            else {
                return null;
            }
        }

        public string Identifier {
            get {
                return "(" + (this.backend) + "," + this.idClass + "," + this.str + ")";
            }
            set /* throws ArgumentException */ {
                // Once a hash has been handed out, changing the fields would change it and break
                // lookups in hash-based collections.
                if (this.hc != 0) {
                    throw new System.InvalidOperationException("Can't change id any more.");
                }

                string s = value;

                if (s.Length < 7 || s[0] != '(' || s[s.Length - 1] != ')') {
                    throw new System.ArgumentException(s);
                }
                // Only the first two commas split the text, so the key may itself contain commas.
                // "(1,Foo,42)" has commas at 2 and 6 and gives backend 1, idClass "Foo" and key
                // "42".
                int i = s.IndexOf(',', 1);
                int j = s.IndexOf(',', i + 1);

                // i > 1 requires at least one backend character, and i < j fails when there is no
                // second comma, since j is then -1.
                if (i < j && i > 1) {
                    sbyte backend = sbyte.Parse(s.Substring(1, i - 1));
                    String idclass = s.Substring(i + 1, j - i - 1);
                    String ok = s.Substring(j + 1, s.Length - j - 2);
                    this.backend = backend;
                    // An empty class segment maps back to null, matching how the getter renders a
                    // null idClass.
                    this.idClass = idclass.Length == 0 ? null : idclass;
                    this.str = ok;
                }
                else {
                    throw new System.ArgumentException(s);
                }
            }
        }
    }
}
