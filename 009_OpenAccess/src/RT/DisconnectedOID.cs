using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Reflection;
using java.lang;
using OpenAccess;
using java.io;
using vjowrap = OpenAccess.RT.BindingSupportImpl;

namespace OpenAccess.RT {

	/// <summary>
	/// This class is used to implement Disconnected persistence by replacing
	/// the DelegatingObjectId that is used in normal persistence mode. The
	/// DisconnectedOIDs uses a propeitary format to serialize data when
	/// writing OIDs to a stream.
	/// </summary>
	[Serializable, System.Xml.Serialization.XmlType]
	public sealed class DisconnectedOID : IObjectId, java.io.Serializable, System.Runtime.Serialization.ISerializable {

		private string str;
		private sbyte backend;
		private string idClass;
		[NonSerialized]
		private int hc;

		/// <summary>
		/// jdbc ids keep the id's class name so appId() can rebuild it; other ids get backend 2 and
		/// no class name.
		/// </summary>
		public DisconnectedOID(object x, bool jdbc) {
            str = x.ToString();
			if(jdbc) {
				backend = 1;
				idClass = x.GetType().FullName;
				return;
			}
			backend = 2;
			int i = str.IndexOf("#");
			// The character right after '#' is read with no length check, so a trailing '#' throws
			// IndexOutOfRangeException.
			if(i >= 0 && str[i+1] != '0') {
				int j = str.IndexOf(",",i);
				if(j < 0) {
					j = str.IndexOf(")",i);
				}
                // Replaces the text between '#' and the next ',' (or ')') with "0", e.g. "A#7,3)"
                // becomes "A#0,3)".
                str = str.Substring(0, i + 1) + "0" + str.Substring(j);
			}
		}

        internal DisconnectedOID() {
        }

		[SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("str", str);
			info.AddValue("backend", backend);
			info.AddValue("idClass", idClass);
		}

		[SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
		internal DisconnectedOID(SerializationInfo info, StreamingContext context) {
			str = (string)info.GetValue("str", typeof(string));
			backend = (sbyte)info.GetValue("backend", typeof(sbyte));
			idClass = (string)info.GetValue("idClass", typeof(string));
		}

		/// <summary>
		/// Temporary ids (backend 3) concatenate the number and container id, e.g. 5 and "c1" give
		/// "5c1"; Equals matches them only against other DisconnectedOIDs.
		/// </summary>
		public DisconnectedOID(int tmp, string containerID)
		{
			backend = 3;
			str = ""+ tmp + containerID;
		}


		public override int GetHashCode() {
			// Zero marks "not yet computed", so a string whose hash is 0 is rehashed on every
			// call.
			if(hc == 0) {
				hc = str.GetHashCode();
			}
			return hc;
		}

		public override bool Equals(object obj) {
			if(obj == null) return false;
			DisconnectedOID oid = obj as DisconnectedOID;
			if (oid != null) {
				// Compares cached hashes first; equal objects must share str, so unequal hashes
				// rule out equality cheaply.
				if(oid.GetHashCode() != this.GetHashCode()) return false; //test speed up
				if(oid.backend != this.backend) return false;
				if(oid.idClass != this.idClass) return false;
				return str.Equals(oid.str);
			}
            // Non-disconnected ids are compared by their string form, plus their runtime class
            // name for jdbc ids.
            if (obj is IObjectId && backend != 3) {
				if(backend == 1) {
					return obj.GetType().FullName.Equals(idClass) && obj.ToString().Equals(str);
				}
                return obj.ToString().Equals(str);
			}
			return false;
		}

		public override string ToString() {
			return str;
		}

		internal bool isTemporary() {
			return backend == 3;
		}

		public object appId() {
			if(idClass == null) return null;
			// The id class must have a public constructor taking one string; otherwise
			// GetConstructor returns null and Invoke fails.
			Type t = OpenAccess.RT.ClassHelper.forName(idClass).ToType();
			try {
				ConstructorInfo ci = t.GetConstructor(new Type[]{
							typeof(string)} );
				return ci.Invoke(new object[]{str});
			} catch(Throwable ex) {
				throw vjowrap.Instance.findCause(ex);
			}
		}

		/// <summary>
		/// This property serializes the OID. The format of the output is:
		/// "(" backend "," idClass "," str ")"
		/// </summary>
		public System.String Identifier {
			get {
				return "(" + backend + "," + idClass + "," + str + ")";
			}
			set {
				// Once the hash has been computed the id may already be a key in a hash table, so
				// changing it would lose the entry.
				if(this.hc != 0) {
					throw new System.InvalidOperationException("Can't change id any more.");
				}
				System.String s = value;
				// The minimum length of 7 rejects input too short to hold the brackets, both
				// commas and the fields between them.
				if (s.Length < 7 || s[0]!='(' || s[s.Length-1]!=')') {
					throw new System.ArgumentException(s);
				}
				int i,j;
				// The first comma must come after at least one backend digit and before the second
				// comma; str runs from the second comma up to the closing bracket and may itself
				// contain commas.
				if ((i=s.IndexOf(',', 1)) < (j=s.IndexOf(',', i+1)) && i > 1) {
					sbyte b = sbyte.Parse(s.Substring(1, i - 1));
					// An empty class part becomes null, so it still equals an id whose
					// idClass was never set.
					System.String idClass = j == i + 1 ? null : s.Substring(i+1, j-i-1);
					System.String str = s.Substring(j+1, s.Length-j-2);
					// Validation must be ok, so set the properties
					this.backend = b;
					this.idClass = idClass;
					this.str = str;
				} else {
					throw new System.ArgumentException(s);
				}
			}
		}
	}
}
