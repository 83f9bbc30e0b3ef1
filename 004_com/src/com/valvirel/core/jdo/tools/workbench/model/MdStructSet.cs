/*
 * Builds an editable set of string settings from a bean object. init reflects over the bean's
 * class, reads its public static final String constants for help texts and the property prefix,
 * then wraps each non-static, non-final field of a supported type in a FieldWrapper whose default
 * is the bean's current field value. Current values live in one map keyed by full name (prefix
 * followed directly by field name). That map is filled from a Properties object by init or
 * parseProperties and changed through each wrapper's setValue. saveProps then writes each wrapped
 * field out with its value and default.
 */
namespace com.valvirel.core.jdo.tools.workbench.model;

using System;
using java.util;
using OpenAccess.Reflect;
using com.valvirel.core.util;
using com.valvirel.core.util.classhelper;
using com.valvirel.core.common;
using Modifier = java.lang.reflect.Modifier;
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;
using StringImpl = com.ms.vjsharp.lang.StringImpl;

/// <summary>
/// Set of primitve values represented by a Class and its values represented
/// by a HashMap.
/// 
/// <p>The values are represented by a <code>HashMap</code> where the key is the 
/// full property name (prefix plus field name) and the values are Strings.
/// 
/// <p>The values are initiated from a <code>Properties</code> where 
/// the key are <code>propertyPrefix.fieldName</code> and the values are Strings.
/// </summary>
public class MdStructSet {

    /// <summary>
    /// Wrappers for the bean's editable fields, in the order the class reflection returns them;
    /// rebuilt by each init.
    /// </summary>
    private List fieldList;
    /// <summary>
    /// Current values keyed by full property name, shared with the FieldWrappers, which read and
    /// write it through their owner; an absent key means the field has no value set.
    /// </summary>
    private HashMap values;
    private Object bean;
    private MdProject project;
    private String propertyPrefix;
    
    public MdStructSet(MdProject project) {
        fieldList = new ArrayList();
        values = new HashMap();
        this.project = project;
    }

    /// <summary>
    /// Parse the bean's fields and get the help texts from its HELP_ fields.
    /// </summary>
    public virtual void init(Object bean, Properties props)
    {    
        // Everything is reset first, so a second init on the same set keeps nothing from the
        // previous bean; with a null bean the set stays empty and the prefix null.
        this.bean = bean;
        fieldList.clear();
        values.clear();
        propertyPrefix = null;
        if (bean != null)
        {
            // Help texts keyed by field name, gathered completely before any wrapper is made so
            // each wrapper can be given its text.
            HashMap helpHashMap = new HashMap();
            OpenAccess.Reflect.Class beanClass = ClassHelper.get().FromClass(ObjectImpl.getClass(bean));

            /* Reflect over the class and get the field values    
             *    
             */
            Field[] fields = beanClass.getFields();
            // This first pass must finish before the second, because FieldWrapper builds its full
            // name from propertyPrefix in its constructor and takes its help from helpHashMap.
            for (int i = 0 ; i < fields.Length ; i++) {
                Field field = fields[i];
                String name = field.getName();
                int mod = field.getModifiers();
                if (Modifier.isStatic(mod) && Modifier.isFinal(mod) 
                    && field.getType() == ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(String)))) {
                    // Stripping the five characters of HELP_ makes the key match the field it
                    // documents, so HELP_mode becomes the help for field mode.
                    if (name.StartsWith("HELP_", StringComparison.Ordinal)) {
                        helpHashMap.put(name.Substring(5), field.get(null));
                    }     
                    else if ("PROPERTY_PREFIX".Equals(name)) {
                        propertyPrefix = (String) field.get(null);
                    }
                }
            }
            // A bean class without the PROPERTY_PREFIX constant is rejected here, before any
            // wrapper is created.
            if (propertyPrefix == null) {
                throw BindingSupportImpl.getInstance().invalidOperation(ObjectImpl.getClass(bean).getName() + 
                        " has no 'public static final String PROPERTY_PREFIX' field");
            }
            for (int i = 0 ; i < fields.Length ; i++) {
                Field field = fields[i];
                int mod = field.getModifiers();
                // Constants, static fields and types BeanUtils does not support are skipped, so
                // only per-instance settings become wrappers.
                if (Modifier.isFinal(mod) || Modifier.isStatic(mod)
                    || !BeanUtils.isSupportedFieldType(field.getType())) {
                    continue;
                }
                String name = field.getName();

                FieldWrapper f = new FieldWrapper(this, field, (String)helpHashMap.get(name));
                // The bean's own field value becomes the default text; a null field value leaves
                // the default null.
                Object val = field.get(bean);
                if (val != null) {
                    f.setDef(StringImpl.valueOf(val));
                }
                updatePickList(f);
                fieldList.add(f);
                // Only a property whose key equals this field's full name is taken; other keys
                // with the same prefix are ignored here, unlike in parseProperties.
                String val2 = props.getProperty(f.getFullName());
                if (val2 != null) {
                    values.put(f.getFullName(), val2);
                }
            }
        }
    }

    /// <summary>
    /// Boolean fields get the boolean pick list, and other non-String types get none. A String
    /// field gets a pick list when its help ends in a braced comma list, which is then cut off the
    /// help. Example: help "Mode {fast,slow}" gives start 5 and end 15, the substring "fast,slow",
    /// pick list [fast, slow] and help "Mode ".
    /// </summary>
    private void updatePickList(FieldWrapper p) {
        OpenAccess.Reflect.Class c = p.field.getType();
        if (c == ClassHelper.get().FromClass(java.lang.Boolean.TYPE))
        {
            p.setPickList(PickLists.BOOLEAN);
        } else if (c == ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(String))))
        {
            //{a,b, c} == pickList
            String help = p.getHelp();
            if (help == null) return;
            int end = help.LastIndexOf('}');
            int start = help.LastIndexOf('{');
            if (start < end)
            {
                ArrayList pickList = new ArrayList();
                // Tokens are not trimmed, so "{a, b}" yields "a" and " b" with its leading space.
                java.util.StringTokenizer tknzr = new java.util.StringTokenizer(help.Substring(start+1, end-start-1), 
                                                                                ",", false);                            
                while (tknzr.hasMoreTokens())
                {
                    pickList.add(tknzr.nextToken());
                }                        
                p.setPickList(pickList);
                p.setHelp(help.Substring(0, start));
            }                                        
        }
    }

    public virtual String getPropertyPrefix() {
        String result = propertyPrefix;
        return result;
    }

    /// <summary>
    /// Wrappers already made keep the full name computed when they were created; a new prefix
    /// affects only later init and parseProperties calls.
    /// </summary>
    public virtual void setPropertyPrefix(String propertyPrefix) {
        this.propertyPrefix = propertyPrefix;
    }

    /// <summary>
    /// Set the <code>values</code> based on the passed properties.
    /// </summary>
    public virtual void parseProperties(Properties p) {
        if (propertyPrefix == null)
        {	            
	        throw new java.lang.IllegalStateException("propertyPrefix not set");	    	
	    }
        Set keys = p.keySet();
        // The keys are stored as full names, as init and FieldWrapper do, with no dot added
        // between prefix and field name.
        String prefix = propertyPrefix;
        Iterator i = keys.iterator();
        while (i.hasNext())
        {
            String k = (String)i.next();
            // Any key starting with the prefix is copied, even one that matches no wrapped field;
            // existing values are overwritten and none are removed.
            if (k.StartsWith(prefix, StringComparison.Ordinal))
            {
                values.put(k, p.getProperty(k));
            }                                
        }        
    }

    public virtual Object getBean() {
        Object result = bean;
        return result;
    }

    public virtual List getFieldList() {
        List result = fieldList;
        return result;
    }

    /// <summary>
    /// Unlike values, this new map is keyed by short field name, not full name, and is built afresh
    /// on each call.
    /// </summary>
    public virtual HashMap getDefaultValues() {
        int n = fieldList.size();
        HashMap defaults = new HashMap();
        for (int i = 0 ; i < n ; i++) {
            FieldWrapper f = (FieldWrapper)fieldList.get(i);
            defaults.put(f.getName(), f.def);
        }
        return defaults;
    }

    public virtual HashMap getValues() {
        HashMap result = values;
        return result;
    }

    /// <summary>
    /// Removes only the current values; the field wrappers and their defaults stay.
    /// </summary>
    public virtual void clear() {
        values.clear();
    }

    public virtual void saveProps(PropertySaver pr) {
        int n = fieldList.size();
        for (int i = 0 ; i < n ; i++) {
            FieldWrapper f = (FieldWrapper)fieldList.get(i);
            // The value is null for a field with no value set; the PropertySaver receives the
            // default alongside it.
            pr.add(f.getFullName(), f.getValueStr(), f.getDef());
        }
    }

    public virtual Object MemberwiseClone() {
        ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }

    public override String ToString() {
        return ObjectImpl.jloToString(this);
    }

    /// <summary>
    /// Wrapper for a Field of the bean class.
    /// </summary>
    public class FieldWrapper {
        public Field field;
        private List pickList;
        public String def;
        private String help;
        private String fullname;
        private MdStructSet owner;

        public FieldWrapper(MdStructSet owner, Field field, String help) {
            this.owner = owner;
            this.field = field;
            this.help = help;
            // The full name is fixed here from the owner's prefix with no separator added: prefix
            // "db." and field "url" give "db.url".
            this.fullname = owner.propertyPrefix + field.getName();
        }

        public virtual void setPickList(List pickList)
        {
            this.pickList = pickList;
        }

        public virtual List getPickList() {
            List result = pickList;
            return result;
        }

        public virtual MdValue getValue()
        {
            // A fresh MdValue is built on each call from the shared map, carrying this field's
            // pick list and default text.
            MdValue result = new MdValue(getValueStr());
            result.setPickList(pickList);
            result.setDefText(def);
            return result;
        }

        public virtual void setValue(MdValue v)
        {
            String s = v.getText();
            // A null text removes the entry rather than storing null, so getValueStr then returns
            // null and the field counts as unset.
            if (s == null)
            {
                owner.values.remove(fullname);
            } else
            {
                owner.values.put(fullname, s);
            }
        }

        public virtual String getValueStr()
        {
            System.String result = (System.String) owner.values.get(fullname);
            return result;
        }

        public virtual String getValueTokenReplaced()
        {
            // Token resolution goes through the owning set's project, applied to the current raw
            // value.
            System.String result = owner.project.resolveToken(getValueStr());
            return result;
        }

        public virtual void setDef(String def)
        {
            this.def = def;
        }

        public virtual String getDef()
        {
            System.String result = def;
            return result;
        }

        public virtual String getName()
        {
            System.String result = field.getName();
            return result;
        }

        public virtual void setHelp(String help)
        {
            this.help = help;
        }

        public virtual String getHelp()
        {
            System.String result = help;
            return result;
        }

        public virtual String getFullName()
        {
            System.String result = fullname;
            return result;
        }

        public virtual Object MemberwiseClone() {
            ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        public override String ToString() {
            return ObjectImpl.jloToString(this);
        }
    }
}
