/*
 * Exposes a reflected property, optionally reached through a chain of parent properties, as a
 * PropertyDescriptor for design-time data binding. The constructor builds a colon-joined name,
 * copies the property's attributes, detects ICollection and IDictionary, and samples an instance
 * to learn the collection's item type. GetValue reads the value: it unwraps an
 * EditableObjectWrapper, follows each parent getter in order, then unwraps a DontBindThis before
 * calling the original getter. PropertyType and ComponentType both return the override type, and
 * RealPropertyType prefers the sampled item type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT {
    internal sealed class DesignTimePropertyDescriptor : PropertyDescriptor, IExtendedPropertyDescriptor {
        private PropertyInfo origPi;
        private PropertyInfo[] parents;
        private Type itemType;
        private Type propertyTypeOverride;

        private string name;

        private bool isIColl;
        private bool isIDict;

        /// <summary>
        /// With no parents this returns the bare property name; otherwise each parent name is
        /// followed by ':' and the property name comes last, so parents Customer and Address with
        /// property City give "Customer:Address:City". The base descriptor gets this joined name,
        /// while the name field keeps only origPi.Name.
        /// </summary>
        private static string GetName(PropertyInfo origPi, PropertyInfo[] parents) {

            if(parents == null) return origPi.Name;

            StringBuilder sb = new StringBuilder(200);
            foreach(PropertyInfo p in parents) {
                sb.Append(p.Name);
                sb.Append(':');
            }
            sb.Append(origPi.Name);
            return sb.ToString();
        }

        /// <summary>
        /// Searches the TypeDescriptor properties of the declaring type by exact name, one by one,
        /// and returns null when none matches.
        /// </summary>
        private PropertyDescriptor FindPD(PropertyInfo pi) {
            string n = pi.Name;
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(pi.DeclaringType);
            foreach(PropertyDescriptor pd in pdc) {
                if(n.Equals(pd.Name)) {
                    return pd;
                }
            }
            return null;
        }

        private static bool Implements(Type impl, Type interf) {
            return interf.IsAssignableFrom(impl);
        }

        /// <summary>
        /// The inherit flag is true, so a PersistentAttribute on a base class also counts.
        /// </summary>
        private static bool IsPersistent(Type impl) {
            return impl.GetCustomAttributes(typeof(PersistentAttribute), true).Length > 0;
        }

        /// <summary>
        /// Copies all custom attributes of the property, inherited ones included. When the property
        /// type is a reference type marked persistent, one TypeConverterAttribute for
        /// TypeConverterImpl is appended as the last element, making the array one longer than the
        /// attribute count. Value types never reach IsPersistent.
        /// </summary>
        private static Attribute[] CopyAttributes(PropertyInfo pI) 
        {
            Type t = pI.PropertyType;

            bool persistent = !t.IsValueType && IsPersistent(t);

            object[] strong = pI.GetCustomAttributes(true);
            Attribute[] copy = new Attribute[strong.Length + (persistent ? 1 : 0)];
            for (int i = 0; i < strong.Length; ++i)
                copy[i] = (Attribute) strong[i];
            if (persistent)
                copy[copy.Length-1] = new TypeConverterAttribute(typeof(TypeConverterImpl));
            return copy;
        }


        /// <summary>
        /// A null propertyTOverride makes PropertyType fall back to the declared property type.
        /// </summary>
        internal DesignTimePropertyDescriptor(PropertyInfo origPi, PropertyInfo[] parents, Type propertyTOverride)
            : base(GetName(origPi, parents), null) {

            this.origPi = origPi;
            this.parents = parents;
            name = origPi.Name;

            Type origType = origPi.PropertyType;
            PropertyDescriptor origPd = FindPD(origPi);
            this.AttributeArray = CopyAttributes(origPi);
            Type declaringType = origPi.DeclaringType;
            PropertyInfo pi = declaringType.GetProperty(name);
            Type type = pi.PropertyType;

            // Both flags test the declared property type, not the override.
            this.isIColl = Implements(origType, typeof(ICollection));
            this.isIDict = Implements(origType, typeof(IDictionary));
            // Finds the collection's item type by copying the first element of a sample instance,
            // taken from a static parameterless GetSingleton if present, otherwise from a new
            // instance; a sample with no elements, or a null first element, leaves the item type
            // unknown.
            if(IsICollection) {
                MethodInfo m = declaringType.GetMethod("GetSingleton", new Type[0]);
                object[] os = new object[1];
                if(m != null) {
                    // The sample comes from the property's value on the object returned by the
                    // static GetSingleton, invoked with no target.
                    ICollection coll = (ICollection) origPi.GetValue(m.Invoke(null, new object[0]), null);
                    os = new object[coll.Count];
                    coll.CopyTo(os, 0);
                    if(os.Length > 0 && os[0] != null) itemType = os[0].GetType();
                }
                else {
                    ConstructorInfo c = declaringType.GetConstructor(Type.EmptyTypes);
                    if(c != null) {
                        // Without GetSingleton, a fresh instance from the public parameterless
                        // constructor is used, and the item type stays unknown if there is no such
                        // constructor.
                        ICollection coll = (ICollection) origPi.GetValue(c.Invoke(null), null);
                        os = new object[coll.Count];
                        coll.CopyTo(os, 0);
                        if(os.Length > 0 && os[0] != null) itemType = os[0].GetType();
                    }
                }
            }

            propertyTypeOverride = propertyTOverride ?? origType;                
        }

        public override bool IsReadOnly {
            get { return false; }
        }

        public override bool CanResetValue(object component) {
            return false;
        }

        public override bool ShouldSerializeValue(object component) {
            return false;
        }

        public override void ResetValue(object component) {
        }

        public override object GetValue(object component) {
            if(origPi == null)
                return null;

            EditableObjectWrapper wrapper = component as EditableObjectWrapper;
            if(wrapper != null) {
                component = wrapper.Value;
            }

            object val = null;

            if(parents != null) {
                // Parents are applied from first to last, each getter reading from the result of
                // the previous one.
                for(int i = 0; i < parents.Length; i++) {
                    component = parents[i].GetValue(component, null);
                }
            }

            // A DontBindThis wrapper is read through its Instance, so the getter runs on the
            // wrapped object rather than on the wrapper.
            DontBindThis dont = component as DontBindThis;
            if(dont != null) {
                val = origPi.GetValue(dont.Instance, null);
            }
            else {
                val = origPi.GetValue(component, null);
            }

            return val;
        }

        public override void SetValue(object component, object value) {
        }

        public override Type PropertyType {
            get {
                return propertyTypeOverride;
            }
        }

        /// <summary>
        /// Returns the property type, not the declaring type.
        /// </summary>
        public override Type ComponentType {
            get {
                return PropertyType;
            }
        }

        public bool IsICollection {
            get { return isIColl; }
        }

        public bool IsIDictionary {
            get { return isIDict; }
        }

        /// <summary>
        /// Key and value types are reported as object whatever the property's real type.
        /// </summary>
        public Type KeyType {
            get { return typeof(object); }
        }

        public Type ValueType {
            get { return typeof(object); }
        }

        /// <summary>
        /// True only for an ICollection that is not also an IDictionary and whose sampled item type
        /// is primitive; an unknown item type gives false.
        /// </summary>
        public bool IsPrimitiveCollection {
            get {
                if(IsICollection && IsIDictionary) return false;
                if(!IsICollection) return false;

                return itemType != null && IsPrimitive(itemType);
            }
        }

        /// <summary>
        /// For a collection whose first element was sampled, this is that element's runtime type;
        /// otherwise it is the override type.
        /// </summary>
        public Type RealPropertyType {
            get { 
                if(itemType != null) {
                    return itemType;
                }

                return PropertyType;
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is (a System-namespace value type) or string:
        /// Int32, DateTime and Guid qualify, a user-defined struct does not.
        /// </summary>
        private bool IsPrimitive(Type t) {
            return t.FullName.StartsWith("System.") && t.IsValueType || t == typeof(String);
        }
    }
}
