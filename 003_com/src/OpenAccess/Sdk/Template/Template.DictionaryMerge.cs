using System;
using System.Collections;
using System.IO;

namespace OpenAccess.Sdk.Template {
    /// <summary>
    /// The System.Collections form of merge (moved here from the other copy of this class, for
    /// ObjectIdentity): the dictionary is copied into a java.util.HashMap, collections becoming
    /// java.util lists for #foreach, and merged by the java.util form.
    /// </summary>
    public partial class Template {
        public virtual void merge(IDictionary map, StreamWriter writer) {
            java.util.Map data = new java.util.HashMap();
            foreach (DictionaryEntry entry in map) {
                object value = entry.Value;
                if (value is ICollection && !(value is string)) {
                    java.util.List list = new java.util.ArrayList();
                    foreach (object o in (ICollection)value) {
                        list.add(o);
                    }
                    value = list;
                }
                data.put(entry.Key, value);
            }
            java.io.StringWriter text = new java.io.StringWriter();
            merge(data, text);
            writer.Write(text.ToString());
        }
    }
}
