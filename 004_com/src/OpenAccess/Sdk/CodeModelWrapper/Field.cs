/*
 * Wraps a field that is backed either by a code-model owner type or by a reflected Java field, and
 * answers questions about it. Which constructor was used decides which queries work. Owner-based
 * queries (collection and map element types, primary-key status) throw
 * UnsupportedOperationException when there is no owner. getInt throws when there is no reflected
 * field. Element types come from Utils.getItemTypeArray, keyed by the owner's code type and this
 * field's name.
 */
namespace OpenAccess.Sdk.CodeModelWrapper {
    using com.ms.vjsharp.lang;

    using EnvDTE;

    public sealed class Field {
        public readonly string name;
        private readonly Class fieldType;
        private readonly int modifiers;
        private readonly Class ownerType;
        /// <summary>
        /// Set only by the reflection constructor; it stays null for code-model fields, so getInt
        /// throws for them.
        /// </summary>
        private readonly java.lang.reflect.Field fieldBehind;

        public Field(string name, Class fieldType, int modifiers, Class ownerType) {
            this.name = name;
            this.fieldType = fieldType;
            this.modifiers = modifiers;
            this.ownerType = ownerType;
            fieldBehind = null;
        }

        /// <summary>
        /// Both fieldType and ownerType stay null here, so getType returns null and ToString prints
        /// only the bare name.
        /// </summary>
        public Field(string name, java.lang.reflect.Field field, int modifiers) {
            this.name = name;
            fieldType = null;
            this.modifiers = modifiers;
            ownerType = null;
            fieldBehind = field;
        }

        public string getName() {
            string result = name;
            return result;
        }

        public Class getType() {
            Class result = fieldType;
            return result;
        }

        public int getModifiers() {
            int result = modifiers;
            return result;
        }

        public void setCollectionItemType(string typeName) {
            throw new java.lang.RuntimeException("todo");
        }

        public void setMapKeyType(string typeName) {
            throw new java.lang.RuntimeException("todo");
        }

        public void setMapValueType(string typeName) {
            throw new java.lang.RuntimeException("todo");
        }

        public string getCollectionItemType() {
            if (ownerType == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            // A one-element array means a collection element type. Any other length, including an
            // empty array or a two-element map array, gives null.
            string[] itemTypes = Utils.getItemTypeArray(ownerType.getCodeType(), name);
            string result;
            if (itemTypes.Length == 1) {
                result = itemTypes[0];
            } else {
                result = null;
            }
            return result;
        }

        public string getMapKeyType() {
            if (ownerType == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            string[] itemTypes = Utils.getItemTypeArray(ownerType.getCodeType(), name);
            string result;
            // A two-element array describes a map as key then value. For ["K","V"], this returns
            // "K", getMapValueType returns "V" and getCollectionItemType returns null.
            if (itemTypes.Length == 2) {
                result = itemTypes[0];
            } else {
                result = null;
            }
            return result;
        }

        public string getMapValueType() {
            if (ownerType == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            string[] itemTypes = Utils.getItemTypeArray(ownerType.getCodeType(), name);
            string result;
            if (itemTypes.Length == 2) {
                result = itemTypes[1];
            } else {
                result = null;
            }
            return result;
        }

        public bool isPrimaryKeyField() {
            if (ownerType == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            // The owning Class decides primary-key status from the field name alone.
            bool result = ownerType.isPrimaryKeyField(name);
            return result;
        }

        public int getInt(object obj) {
            if (fieldBehind == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            int result = fieldBehind.getInt(obj);
            return result;
        }

        public override string ToString() {
            // With owner name "Order" and field "id" this gives "Order.id"; without an owner it
            // gives just "id".
            string result = ownerType != null ? ownerType.getName() + "." + name : name;
            return result;
        }

        public new object MemberwiseClone() {
            ObjectImpl.clone(this);
            object clone = base.MemberwiseClone();
            return clone;
        }
    }
}
