/*
 * Object identity that wraps an internal id together with the persistent object's class name.
 * Serialization stores only the id's string form and the class name. Deserialization rebuilds the
 * internal id from those two strings through the class registry, and it throws
 * SerializationException when no id results. Equality and hashing use the wrapped id, and Equals
 * also accepts a bare internal id.
 */
using System;
using System.Runtime.Serialization;
using OpenAccess.SPI;

namespace OpenAccess.RT {

	[Serializable]
	sealed class ObjectId: OpenAccess.IObjectId, java.io.Serializable, ISerializable {

		internal object id;
		private string className;

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			string str = this.ToString();
			info.AddValue("oid", str, typeof(string));
			info.AddValue("class", className, typeof(string));
		}

		public ObjectId(SerializationInfo sinfo, StreamingContext context) {
			string s = (string)sinfo.GetValue("oid", typeof(string));
			className = (string)sinfo.GetValue("class", typeof(string));
			id = PersistentClassesRegistry.getInstance().newObjectIdInstance(ClassHelper.forName(className), s);
			if (id == null) {
				throw new SerializationException("Invalid oid: <" + s + ">");
			}
		}


		public ObjectId(object pc, object internalId){
			id = internalId;
			if (id == null) {
				throw new System.Exception("Internal error: invalid oid");
			}
			// This class name is what lets the deserialization constructor rebuild the id.
			className = pc.GetType().FullName;
		}

		public override String ToString() {
			return id.ToString();
		}

		public override bool Equals(Object oid) {
			ObjectId os = oid as ObjectId;
			if (os != null) {
				return os.id.Equals(this.id);
			} else {
				return oid != null && oid.Equals(this.id);
			}
		}

		public override int GetHashCode() {
			return id.GetHashCode();
		}

	}
}
