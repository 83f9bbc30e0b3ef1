/*
 * Wraps one named query element of the project's JDO metadata so the workbench can view and edit
 * it, keeping every setting in that XML element itself: plain attributes, child element text,
 * attributes on the declare and result children, and vendor extension elements looked up by
 * integer key. A query either comes from a class's metadata (first constructor, or load of a jdo
 * file) or is created blank in the tools (second constructor) and later attached with
 * addToMetaData. Parameters exist twice, as ParamAndValue objects in a list and in the XML as a
 * comma-separated declaration plus a paramValues extension; initParams reads the XML into the list
 * and redoParams writes the list back, so list edits must be followed by redoParams. The project
 * and the candidate class name together determine mdClass, the class whose query list holds this
 * query.
 */
using System;
using java.awt;
using java.util;
using org.jdom;
using org.jdom.input;
using org.jdom.output;
using PickLists = com.valvirel.core.jdo.tools.workbench.model.PickLists;
using JdoExtension = com.valvirel.core.metadata.parser.JdoExtension;
using DefaultJDOMFactory = org.jdom.DefaultJDOMFactory;

namespace com.valvirel.core.jdo.tools.workbench.model
{

    /// <summary> A JDO named query.
    ///
    /// </summary>
    public partial class MdQuery : com.valvirel.core.metadata.parser.JdoExtensionKeys, java.lang.Comparable
    {
        /// <summary>
        /// Tree icon file names; getTreeIcon picks one depending on whether the query has SQL text.
        /// </summary>
        private const System.String ICON_JDOQL = "JDOQL16.gif";
        private const System.String ICON_SQL = "SQL16.gif";

        /// <summary>
        /// Integer keys of vendor extension elements, passed to the XmlUtils lookups and turned
        /// into the key attribute by JdoExtension.toKeyString; paramValues is the container
        /// extension and paramValue is the key of each child inside it.
        /// </summary>
        private const int paramValues = 30;
        private const int paramValue = 31;
        private const int fetchGroup = 6;
        private const int maxRows = 25;
        private const int fetchSize = 26;
        private const int boundedQuery = 27;
        private const int optimisticQuery = 29;
        private const int countStarOnSizeQuery = 24;
        private const int randomAccessQuery = 23;

        /// <summary>
        /// Every getter and setter reads or writes this element directly with no cached copy, so
        /// replacing it through setElement or load changes all values at once.
        /// </summary>
        private MdElement queryElement; // the element we belong to
        private System.String candidateClass; // may be null
        private MdProject project;
        private MdClass mdClass; // may be null
        /// <summary>
        /// ParamAndValue items in declaration order; after redoParams, index i matches the i-th
        /// comma-separated declaration and the i-th paramValue child in the XML.
        /// </summary>
        private java.util.List @params = new java.util.ArrayList();
        private bool error; // does this query have errors? if so we do not save it to md
        private System.String errorMsg; // error associated with query.
        /// <summary>
        /// Set by load and setFileName; save writes to this path, so it must be set before save is
        /// called.
        /// </summary>
        private System.String fileName; // when loaded only: file we were loaded from

        /// <summary>
        /// Constructor for a query read from a class's metadata; mdClass must not be null because
        /// its qualified name becomes the candidate class. updateMdClass then looks the class up
        /// again by that name, so mdClass ends up as whatever the project returns, or null when the
        /// project is null, and initParams fills the list from the element.
        /// </summary>
        public MdQuery(MdProject project, MdClass mdClass, MdElement element)
        {
            // we are loaded from disk.
            this.mdClass = mdClass;
            this.queryElement = element;
            this.candidateClass = mdClass.getQName();
            this.project = project;
            updateMdClass();
            initParams();
        }

        /// <summary>
        /// Constructor for a query created in the tools: setProject runs updateMdClass with no
        /// candidate class, leaving mdClass null, and the element must exist before setName writes
        /// its name attribute. With 4 queries already in the project the name becomes
        /// untitledQuery-5.
        /// </summary>
        public MdQuery(MdProject project)
        {
            // we are created in the tools.
            setProject(project);
            createElement();
            setName("untitledQuery-" + (project.getQueries(null).size() + 1));
        }

        /// <summary>
        /// Splits the parameters declaration on commas and pairs each piece by position with the
        /// stored values; surplus declarations get a null value and surplus values are dropped. For
        /// declaration 'String a, int b' with one stored value 'x' it builds ('String a', 'x') and
        /// (' int b', null), the second token keeping its leading space.
        /// </summary>
        private void  initParams()
        {
            System.String p = getParameters();
            if (p != null)
            {
                java.util.StringTokenizer tok = new java.util.StringTokenizer(p, ",");
                java.util.Iterator vi = getParamValues().iterator();
                // The list is cleared only when a declaration exists; with no parameters attribute
                // it keeps whatever it already held.
                @params.clear();
                while (tok.hasMoreTokens())
                {
                    System.String d = tok.nextToken();
                    System.Object v = null;
                    if (vi.hasNext())
                    {
                        v = vi.next();
                    }
                    ParamAndValue pv = new ParamAndValue(this);
                    pv.setPrivateDeclaration(d);
                    pv.setPrivateValue(v);
                    @params.add(pv);
                }
            }
        }

        /// <summary>
        /// Writes the list back into the XML: declarations joined into declare/parameters and
        /// values into the paramValues extension. With an empty list getParamString returns null
        /// and setParamValues removes the value container.
        /// </summary>
        public virtual void  redoParams()
        {
            setParameters(getParamString());
            setParamValues(getValuesAsStrings());
        }

        private void createElement()
        {
            queryElement = new MdElement("query");
        }

        public virtual bool isDirty()
        {
            return false;
        }

        public virtual MdProject getProject()
        {
            return project;
        }

        /// <summary>
        /// Passing the current project is a no-op; otherwise mdClass is looked up again by
        /// candidate class name in the new project.
        /// </summary>
        public virtual void setProject(MdProject project)
        {
            if (this.project == project) return;
            this.project = project;
            updateMdClass();
        }

        public virtual System.String getCandidateClassStr()
        {
            return candidateClass;
        }

        /// <summary>
        /// Builds an editable value for the candidate class: with a project the pick list is every
        /// class name in it, without one free text is allowed; the colour is always black.
        /// </summary>
        public virtual MdValue getCandidateClass()
        {
            MdValue v = new MdValue(candidateClass);
            if (project != null)
            {
                v.setPickList(project.getAllClassNames());
            }
            else
            {
                v.setOnlyFromPickList(false);
            }
            v.setColor(java.awt.Color.black);
            return v;
        }

        /// <summary> Set our candidate class. If we are attached to metadata then update
        /// the metadata correctly.
        ///
        /// </summary>
        /// <throws>  Exception May throw an exception (bad chars etc.). </throws>
        public virtual void  setCandidateClass(MdValue v)
        {
            setCandidateClass(v.getText());
        }

        /// <summary> Set our candidate class. If we are attached to metadata then update
        /// the metadata correctly.
        ///
        /// </summary>
        /// <throws>  Exception May throw an exception (bad chars etc.). </throws>
        public virtual void  setCandidateClass(System.String s)
        {
            // are we in metadata? if so remove us from the current mdclass
            // and add us to the new one
            if (isInMetaData())
            {
                // Attached case: the query moves from the old class's query list to the new one.
                // An unknown new name changes nothing, and an unknown old class means the query is
                // only added to the new class.
                MdClass oldClass = project.findClass(candidateClass);
                MdClass newClass = project.findClass(s);
                // an unknown new class leaves us where we are
                if (oldClass != null && newClass != null)
                {
                    oldClass.removeMdQuery(this);
                }

                if (newClass != null)
                {
                    newClass.addMdQuery(this);
                    mdClass = newClass;
                    candidateClass = s;
                }
            }
            else
            {
                // not in metadata yet: just validate path and set on us
                MdClass c = project.findClass(s);
                // Detached case: a name the project can't resolve is silently ignored, leaving
                // candidateClass and mdClass unchanged.
                if (c != null)
                {
                    mdClass = c;
                    candidateClass = s;
                }
            }
        }

        /// <summary>
        /// True only when mdClass is set and that class's own query list contains this query; a
        /// query created in the tools stays false until addToMetaData.
        /// </summary>
        public virtual bool isInMetaData()
        {
            if (mdClass == null)
                return false;
            return mdClass.getQueries(null).contains(this);
        }

        public virtual bool enableAddToMetadata()
        {
            return !isInMetaData();
        }

        /// <summary>
        /// Does nothing while mdClass is null, for example before a candidate class has been set.
        /// </summary>
        public virtual void  addToMetaData()
        {
            if (mdClass != null)
            {
                mdClass.addMdQuery(this);
            }
        }

        /// <summary>
        /// Needs both a project and a candidate class name, otherwise mdClass is cleared; a null
        /// result from findClass likewise leaves mdClass null.
        /// </summary>
        public virtual void  updateMdClass()
        {
            if (project != null && candidateClass != null)
            {
                this.mdClass = project.findClass(candidateClass);
            }
            else
            {
                this.mdClass = null;
            }
        }
        public virtual MdClass getMdClass()
        {
            return mdClass;
        }

        /// <summary>
        /// Counts as SQL when the sql text is non-empty; it reads through getSql, which can rewrite
        /// the element.
        /// </summary>
        public virtual bool isSql()
        {
            return MdUtils.isStringNotEmpty(getSql());
        }

        /// <summary>
        /// One entry per parameter in list order, so entry i belongs to declaration i; null values
        /// stay null rather than becoming text, and setParamValues then writes them as children
        /// without a value attribute.
        /// </summary>
        public virtual System.String[] getValuesAsStrings()
        {
            int cnt = @params.size();
            System.String[] res = new System.String[cnt];
            for (int i = 0; i < cnt; i++)
            {
                ParamAndValue p = (ParamAndValue) @params.get(i);
                System.Object v = p.getValue();
                // ToString not reliable on null
                res[i] = v == null ? null : v.ToString();
            }
            return res;
        }

        /// <summary>
        /// Concatenates each parameter's resolved string, formatted with dateFormat, with no
        /// separator between them; no parameters gives an empty string.
        /// </summary>
        public virtual System.String getParamStringValues(System.String dateFormat)
        {
            int cnt = @params.size();
            com.valvirel.core.util.CharBuf b = new com.valvirel.core.util.CharBuf();
            for (int i = 0; i < cnt; i++)
            {
                ParamAndValue p = (ParamAndValue) @params.get(i);
                System.String s = p.getResolvedString(dateFormat);
                b.append(s);
            }
            return b.ToString();
        }

        /// <summary>
        /// Generates Java source that packs the parameter names into an array, only when there are
        /// more than three parameters; three or fewer give an empty string. With four parameters it
        /// yields the line declaring new Object[4] followed by objArray[0] to objArray[3], each
        /// assigned from a parameter's name.
        /// </summary>
        public virtual System.String getObjectArrayStringValues()
        {
            int cnt = @params.size();
            if (cnt <= 3)
            {
                return "";
            }
            com.valvirel.core.util.CharBuf b = new com.valvirel.core.util.CharBuf("Object[] objArray = new Object[" + cnt + "];\n");
            for (int i = 0; i < cnt; i++)
            {
                ParamAndValue p = (ParamAndValue) @params.get(i);
                System.String s = p.getStringName();
                b.append("objArray[" + i + "] = " + s + ";\n");
            }
            return b.ToString();
        }

        /// <summary>
        /// Joins the declarations with ', ' into the form stored in declare/parameters, or returns
        /// null for no parameters. The separator is added per position even for an empty
        /// declaration, so 'String a', '' and 'int b' give 'String a, , int b'.
        /// </summary>
        public virtual System.String getParamString()
        {
            int cnt = @params.size();
            if (cnt == 0) return null;
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            for (int i = 0; i < cnt; i++)
            {
                if (i > 0) buf.Append(", ");
                ParamAndValue v = (ParamAndValue) @params.get(i);
                System.String d = v.getDeclaration();
                if (MdUtils.isStringNotEmpty(d))
                {
                    buf.Append(d);
                }
            }
            return buf.ToString();
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made through it reach the XML only after
        /// redoParams.
        /// </summary>
        public virtual java.util.List getParams()
        {
            return @params;
        }

        /// <summary>
        /// Adds a blank parameter to the list only; the XML is not touched until redoParams runs.
        /// </summary>
        public virtual void  addParam()
        {
            @params.add(new ParamAndValue(this));
        }

        /// <summary>
        /// Removes the parameter and rewrites both declaration and values, so the XML matches the
        /// shortened list.
        /// </summary>
        public virtual void  removeParam(ParamAndValue p)
        {
            @params.remove(p);
            redoParams();
        }

        /// <summary>
        /// Reads the value attribute of each paramValue child inside the paramValues container, in
        /// document order; a child without the attribute contributes null, and a missing container
        /// gives an empty list.
        /// </summary>
        private java.util.ArrayList getParamValues()
        {
            java.util.ArrayList res = new java.util.ArrayList();
            MdElement pvs = XmlUtils.findExtension(queryElement, paramValues);
            if (pvs != null)
            {
                java.util.List l = XmlUtils.findExtensions(pvs, paramValue);
                java.util.Iterator i = l.iterator();
                while (i.hasNext())
                {
                    MdElement e = (MdElement) i.next();
                    res.add(e.getAttributeValue("value"));
                }
            }
            return res;
        }

        /// <summary>
        /// values must not be null. An empty array removes the container entirely; otherwise its
        /// old children are dropped and one child per value is built with the vendor name and
        /// paramValue key, leaving out the value attribute for null entries so they read back as
        /// null.
        /// </summary>
        private void  setParamValues(System.String[] values)
        {
            if (values.Length == 0)
            {
                XmlUtils.removeExtensions(queryElement, paramValues);
            }
            else
            {
                MdElement pvs = XmlUtils.findOrCreateExtension(queryElement, paramValues);
                pvs.removeContent();
                for (int i = 0; i < values.Length; i++)
                {
                    MdElement ex = new MdElement("extension");
                    ex.setAttribute("vendor-name", "valvirel");
                    ex.setAttribute("key", JdoExtension.toKeyString(paramValue));
                    if (values[i] != null)
                    {
                        ex.setAttribute("value", values[i]);
                    }
                    pvs.addContent(ex);
                }
            }
        }

        public virtual System.String getComment()
        {
            return XmlUtils.getComment(queryElement);
        }

        public virtual void  setComment(System.String comment)
        {
            XmlUtils.setComment(queryElement, comment);
        }

        public virtual MdElement getElement()
        {
            return queryElement;
        }

        public virtual void setElement(MdElement element)
        {
            queryElement = element;
        }

        /// <summary>
        /// Offsets the generated number by queryCount: with 4 queries in the project and queryCount
        /// 2 the name becomes untitledQuery-7.
        /// </summary>
        public virtual void  setName(int queryCount)
        {
            setName("untitledQuery-" + (project.getQueries(null).size() + 1 + queryCount));
        }

        public virtual System.String getName()
        {
            return queryElement.getAttributeValue("name");
        }

        public virtual void  setName(System.String name)
        {
            XmlUtils.setAttribute(queryElement, "name", name);
        }

        public virtual System.String getLanguage()
        {
            return queryElement.getAttributeValue("language");
        }

        public virtual void  setLanguage(System.String language)
        {
            XmlUtils.setAttribute(queryElement, "language", language);
        }

        /// <summary>
        /// Restricted to the boolean pick list, with no default text, unlike include-subclasses.
        /// </summary>
        public virtual MdValue getIgnoreCache()
        {
            MdValue v = new MdValue(queryElement.getAttributeValue("ignore-cache"));
            v.setOnlyFromPickList(true);
            v.setPickList(PickLists.BOOLEAN);
            return v;
        }

        /// <summary>
        /// Empty or null text is passed on as a null value rather than as an empty string;
        /// setIncludeSubclasses and setUnique follow the same rule.
        /// </summary>
        public virtual void  setIgnoreCache(MdValue ignore_cache)
        {
            System.String s = ignore_cache.getText();
            if (MdUtils.isStringNotEmpty(s))
            {
                setIgnoreCache(s);
            }
            else
            {
                setIgnoreCache((System.String) null);
            }
        }

        public virtual void  setIgnoreCache(System.String ignore_cache)
        {
            XmlUtils.setAttribute(queryElement, "ignore-cache", ignore_cache);
        }

        /// <summary>
        /// Like getIgnoreCache but shows 'true' as the default text when the attribute is unset.
        /// </summary>
        public virtual MdValue getIncludeSubclasses()
        {
            MdValue v = new MdValue(queryElement.getAttributeValue("include-subclasses"));
            v.setOnlyFromPickList(true);
            v.setPickList(PickLists.BOOLEAN);
            v.setDefText("true");
            return v;
        }

        public virtual void  setIncludeSubclasses(MdValue include_subclasses)
        {
            System.String s = include_subclasses.getText();
            if (MdUtils.isStringNotEmpty(s))
            {
                setIncludeSubclasses(s);
            }
            else
            {
                setIncludeSubclasses((System.String) null);
            }
        }

        public virtual void  setIncludeSubclasses(System.String include_subclasses)
        {
            XmlUtils.setAttribute(queryElement, "include-subclasses", include_subclasses);
        }

        public virtual System.String getOrder()
        {
            return queryElement.getAttributeValue("ordering");
        }

        public virtual void  setOrder(System.String ordering)
        {
            XmlUtils.setAttribute(queryElement, "ordering", ordering);
        }

        public virtual System.String getRange()
        {
            return queryElement.getAttributeValue("range");
        }

        public virtual void  setRange(System.String range)
        {
            XmlUtils.setAttribute(queryElement, "range", range);
        }

        /// <summary>
        /// Reading has a side effect: a filter held as an attribute is copied into child element
        /// text and the attribute removed, so later reads and saves see only the child form. The
        /// copy must come before removal, since setFilter takes the attribute's value.
        /// </summary>
        public virtual System.String getFilter()
        {
            System.String attr = queryElement.getAttributeValue("filter");
            if (attr != null)
            {
                setFilter(attr); // remove attribute and make it content
                queryElement.removeAttribute("filter");
            }
            return XmlUtils.getText(queryElement, "filter");
        }

        public virtual void  setFilter(System.String filter)
        {
            XmlUtils.setText(queryElement, "filter", filter);
        }

        /// <summary>
        /// Same attribute-to-child move as getFilter, applied to the sql text; isSql and
        /// getTreeIcon can therefore modify the element just by reading.
        /// </summary>
        public virtual System.String getSql()
        {
            System.String attr = queryElement.getAttributeValue("sql");
            if (attr != null)
            {
                setSql(attr); // remove attribute and make it content
                queryElement.removeAttribute("sql");
            }
            return XmlUtils.getText(queryElement, "sql");
        }

        public virtual void  setSql(System.String sql)
        {
            XmlUtils.setText(queryElement, "sql", sql);
        }

        /// <summary>
        /// Grouping, result class and unique are attributes on the result child, while getResult
        /// reads and setResult writes that same child's text.
        /// </summary>
        public virtual System.String getGrouping()
        {
            return XmlUtils.getAttribute(queryElement, "result", "grouping");
        }

        public virtual void  setGrouping(System.String grouping)
        {
            XmlUtils.setAttribute(queryElement, "result", "grouping", grouping);
        }

        public virtual System.String getResultClass()
        {
            return XmlUtils.getAttribute(queryElement, "result", "class");
        }

        public virtual void setResultClass(System.String resultClass)
        {
            XmlUtils.setAttribute(queryElement, "result", "class", resultClass);
        }

        public virtual MdValue getUnique()
        {
            MdValue v = new MdValue(XmlUtils.getAttribute(queryElement, "result", "unique"));
            v.setOnlyFromPickList(true);
            v.setPickList(PickLists.BOOLEAN);
            return v;
        }

        public virtual void  setUnique(MdValue unique)
        {
            System.String s = unique.getText();
            if (MdUtils.isStringNotEmpty(s))
            {
                setUnique(s);
            }
            else
            {
                setUnique((System.String) null);
            }
        }

        public virtual void  setUnique(System.String unique)
        {
            XmlUtils.setAttribute(queryElement, "result", "unique", unique);
        }

        public virtual System.String getResult()
        {
            return XmlUtils.getText(queryElement, "result");
        }

        public virtual void  setResult(System.String result)
        {
            XmlUtils.setText(queryElement, "result", result);
        }

        /// <summary>
        /// Imports, parameters and variables are attributes of the declare child; the parameters
        /// attribute is what initParams splits and redoParams rewrites.
        /// </summary>
        public virtual System.String getImports()
        {
            return XmlUtils.getAttribute(queryElement, "declare", "imports");
        }

        public virtual void  setImports(System.String imports)
        {
            XmlUtils.setAttribute(queryElement, "declare", "imports", imports);
        }

        public virtual System.String getParameters()
        {
            return XmlUtils.getAttribute(queryElement, "declare", "parameters");
        }

        public virtual void  setParameters(System.String parameters)
        {
            XmlUtils.setAttribute(queryElement, "declare", "parameters", parameters);
        }

        public virtual System.String getVariables()
        {
            return XmlUtils.getAttribute(queryElement, "declare", "variables");
        }

        public virtual void  setVariables(System.String variables)
        {
            XmlUtils.setAttribute(queryElement, "declare", "variables", variables);
        }

        /// <summary>
        /// When the class is known, the pick list offers that class's fetch group names; otherwise
        /// the value has no pick list.
        /// </summary>
        public virtual MdValue getFetchGroup()
        {
            MdValue v = createMdValue(fetchGroup);
            if (mdClass != null)
            {
                v.setPickList(mdClass.getFetchGroupNameList());
            }
            return v;
        }

        public virtual System.String getFetchGroupString()
        {
            return getStringValue(fetchGroup);
        }

        public virtual void  setFetchGroup(MdValue v)
        {
            setStringValue(fetchGroup, v);
        }

        public virtual void  setFetchGroup(System.String v)
        {
            setStringValue(fetchGroup, v);
        }

        /// <summary>
        /// Int settings show 0 as default text, matching getMaxRowsInt, which returns 0 when the
        /// setting is unset.
        /// </summary>
        public virtual MdValue getMaxRows()
        {
            return createMdValueInt(maxRows);
        }

        public virtual int getMaxRowsInt()
        {
            return getIntValue(maxRows);
        }

        public virtual void  setMaxRows(MdValue v)
        {
            setStringValue(maxRows, v);
        }

        /// <summary>
        /// Always stores the decimal text, so 0 is written as '0' rather than removing the
        /// extension.
        /// </summary>
        public virtual void  setMaxRows(int v)
        {
            setStringValueInt(maxRows, v);
        }

        public virtual MdValue getFetchSize()
        {
            return createMdValueInt(fetchSize);
        }

        public virtual int getFetchSizeInt()
        {
            return getIntValue(fetchSize);
        }

        public virtual void  setFetchSize(MdValue v)
        {
            setStringValue(fetchSize, v);
        }

        public virtual void  setFetchSize(int v)
        {
            setStringValueInt(fetchSize, v);
        }

        public virtual MdValue getBounded()
        {
            return createMdValueBoolean(boundedQuery);
        }

        public virtual bool getBoundedBoolean()
        {
            bool res = getBoolean(getStringValue(boundedQuery));
            return res;
        }

        public virtual void  setBounded(MdValue v)
        {
            setStringValue(boundedQuery, v);
        }

        public virtual MdValue getOptimistic()
        {
            return createMdValueBoolean(optimisticQuery);
        }

        public virtual bool getOptimisticBoolean()
        {
            bool res = getBoolean(getStringValue(optimisticQuery));
            return res;
        }

        public virtual void  setOptimistic(MdValue v)
        {
            setStringValue(optimisticQuery, v);
        }

        public virtual MdValue getCountStarOnSize()
        {
            return createMdValueBoolean(countStarOnSizeQuery);
        }

        public virtual bool getCountStarOnSizeBoolean()
        {
            bool res = getBoolean(getStringValue(countStarOnSizeQuery));
            return res;
        }

        public virtual void setCountStarOnSize(MdValue countStarOnSize)
        {
            setStringValue(countStarOnSizeQuery, countStarOnSize);
        }

        public virtual MdValue getRandomAccess()
        {
            return createMdValueBoolean(randomAccessQuery);
        }

        public virtual bool getRandomAccessBoolean()
        {
            bool res = getBoolean(getStringValue(randomAccessQuery));
            return res;
        }

        public virtual void setRandomAccess(MdValue randomAccess)
        {
            setStringValue(randomAccessQuery, randomAccess);
        }

        /// <summary>
        /// Case-insensitive match on 'true': 'TRUE' gives true, while null, 'yes' or any other text
        /// gives false.
        /// </summary>
        private bool getBoolean(System.String name)
        {
            return (name != null && System.String.Equals(name, "true", System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the extension's value attribute, treating a missing extension, missing attribute
        /// or whitespace-only text as null; non-blank text comes back untrimmed.
        /// </summary>
        private System.String getStringValue(int key)
        {
            MdElement ex = XmlUtils.findExtension(queryElement, key);
            if (ex != null)
            {
                System.String tmp = ex.getAttributeValue("value");
                return (tmp == null || "".Equals(tmp.Trim())) ? null : tmp;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as getStringValue but parsed as an int, with 0 for missing or blank text;
        /// text that is not an integer, such as '5x', makes Int32.Parse throw.
        /// </summary>
        private int getIntValue(int key)
        {
            MdElement ex = XmlUtils.findExtension(queryElement, key);
            if (ex != null)
            {
                System.String tmp = ex.getAttributeValue("value");
                return (tmp == null || "".Equals(tmp.Trim())) ? 0 : System.Int32.Parse(tmp);
            }
            return 0;
        }

        /// <summary>
        /// Null or empty text removes the extensions with this key, so an unset setting leaves no
        /// empty element behind; other text goes into the extension found or created for the key.
        /// Whitespace-only text is stored, though getStringValue reads it back as null.
        /// </summary>
        private void  setStringValue(int key, MdValue v)
        {
            System.String s = v.getText();
            if (s == null || "".Equals(s))
            {
                XmlUtils.removeExtensions(queryElement, key);
            }
            else
            {
                MdElement e = XmlUtils.findOrCreateExtension(queryElement, key);
                e.setAttribute("value", s);
            }
        }

        /// <summary>
        /// String counterpart with the same remove-on-empty rule.
        /// </summary>
        private void  setStringValue(int key, System.String value)
        {
            if (value == null || "".Equals(value))
            {
                XmlUtils.removeExtensions(queryElement, key);
            }
            else
            {
                MdElement e = XmlUtils.findOrCreateExtension(queryElement, key);
                e.setAttribute("value", value);
            }
        }

        private void  setStringValueInt(int key, int v)
        {
            System.String txt = "" + v;

            if (txt == null || "".Equals(txt))
            {
                XmlUtils.removeExtensions(queryElement, key);
            }
            else
            {
                MdElement e = XmlUtils.findOrCreateExtension(queryElement, key);
                e.setAttribute("value", txt);
            }
        }

        private MdValue createMdValue(int key)
        {
            MdValue v = new MdValue(getStringValue(key));
            return v;
        }

        private MdValue createMdValueInt(int key)
        {
            MdValue v = new MdValueInt(getStringValue(key));
            v.setDefText("0");
            return v;
        }

        /// <summary>
        /// Boolean settings are limited to the boolean pick list and show 'false' as default,
        /// matching the Boolean getters, which return false when unset.
        /// </summary>
        private MdValue createMdValueBoolean(int key)
        {
            MdValue v = new MdValue(getStringValue(key));
            v.setOnlyFromPickList(true);
            v.setPickList(PickLists.BOOLEAN);
            v.setDefText("false");
            return v;
        }

        /// <summary>
        /// Lists the main settings, each on a new line; it reads through the getters, so the filter
        /// move in getFilter runs here too, and ignore-cache and unique print their MdValue objects
        /// rather than raw text.
        /// </summary>
        public override System.String ToString()
        {
            System.String comment = getComment();
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            buf.append("\nname = ");
            buf.append(getName());
            buf.append("\nlanguage = ");
            buf.append(getLanguage());
            buf.append("\nignore-cache = ");
            buf.append(getIgnoreCache());
            buf.append("\nfilter = ");
            buf.append(getFilter());
            buf.append("\nimports = ");
            buf.append(getImports());
            buf.append("\nparameters = ");
            buf.append(getParameters());
            buf.append("\nvariables = ");
            buf.append(getVariables());
            buf.append("\nordering = ");
            buf.append(getOrder());
            buf.append("\nresultClass = ");
            buf.append(getResultClass());
            buf.append("\ngrouping = ");
            buf.append(getGrouping());
            buf.append("\nunique = ");
            buf.append(getUnique());
            return buf.ToString();
        }

        /// <summary>
        /// Text of the named direct child, or null when that child is absent; load uses it for the
        /// jdoql format.
        /// </summary>
        private System.String get(Element e, System.String name)
        {
            e = e.getChild(name);
            return e == null ? null : e.getText();
        }

        /// <summary> Get the file name we were loaded from.
        ///
        /// </summary>
        /// <returns> String
        ///
        /// </returns>
        public virtual System.String getFilename()
        {
            return fileName;
        }

        /// <summary> Set the file name we were loaded from.
        ///
        /// </summary>
        /// <param name="fileName">The file name.
        /// </param>
        public virtual void setFileName(System.String fileName)
        {
            this.fileName = fileName;
        }

        /// <summary> Load from a file.
        ///
        /// </summary>
        /// <param name="filename">The file to load.
        /// </param>
        /// <throws>  Exception If there was a problem. </throws>
        public virtual void load(System.String filename)
        {
            // The path is kept so that a later save writes back to the same file.
            fileName = filename;
            // The workbench factory makes the parser produce MdDocument and MdElement nodes, which
            // the casts below rely on.
            DotNetBuilder xmlBuilder = new DotNetBuilder();
            xmlBuilder.setFactory(MdJDOMFactory.getInstance());
            MdDocument doc = (MdDocument) xmlBuilder.build(filename);
            MdElement r = (MdElement) doc.getRootElement();
            // jdoql format, with one child element per setting; the candidate class goes through
            // setCandidateClass, which needs a project and ignores names it can't resolve.
            if ("jdoql".Equals(r.getName()))
            {
                setOrder(get(r, "order"));
                setCandidateClass(get(r, "class"));
                setImports(get(r, "imports"));
                setFetchGroup(get(r, "fetchgroup"));
                setFilter(get(r, "filter"));
                setVariables(get(r, "variables"));
                // maxrows and fetchsize are written only when present, so an absent element leaves
                // any existing extension in place.
                System.String mx = get(r, "maxrows");
                if (mx != null)
                {
                    setMaxRows(getInt(r, "maxrows"));
                }
                System.String fs = get(r, "fetchsize");
                if (fs != null)
                {
                    setFetchSize(getInt(r, "fetchsize"));
                }
                // Parameters are rebuilt from param elements: the text is the declaration and the
                // first value child, if any, supplies the value, then redoParams copies the list
                // into the XML. Without a parameters element the list stays empty and the XML
                // parameter settings are left as they were.
                @params.clear();
                Element pv = r.getChild("parameters");
                if (pv != null)
                {
                    java.util.Iterator i = pv.getChildren("param").iterator();
                    while (i.hasNext())
                    {
                        Element e = (Element) i.next();
                        ParamAndValue n = new ParamAndValue(this);
                        n.setDeclaration(e.getText());
                        java.util.Iterator j = e.getChildren("value").iterator();
                        if (j.hasNext())
                        {
                            n.setValue(((Element) j.next()).getText());
                        }
                        @params.add(n);
                    }
                    redoParams();
                }
                return;
            }
            // jdo format, the shape createDocument writes: jdo, namespace, class, query. The
            // qualified name joins package and class, so namespace a.b with class Item gives
            // a.b.Item.
            if ("jdo".Equals(r.getName()))
            {
                MdElement ns = (MdElement) r.getChild("namespace");
                System.String pkg = ns.getAttributeValue("name");
                MdElement cls = (MdElement) ns.getChild("class");
                System.String className = cls.getAttributeValue("name");
                System.String classQName = pkg + "." + className;
                // mdClass is replaced only when the project resolves the name, but candidateClass
                // takes the name regardless.
                MdClass mdClass = project.findClass(classQName);
                if (mdClass != null)
                {
                    this.mdClass = mdClass;
                }
                // A file without a query element yields an empty one, so the getters still have an
                // element to read.
                MdElement q = (MdElement) cls.getChild("query");
                if (q != null)
                {
                    queryElement = q;
                }
                else
                {
                    queryElement = new MdElement("query");
                }
                candidateClass = classQName;
                initParams();
            }
        }

        /// <summary> Save to a file. </summary>
        /// <throws>  Exception If there is a problem. </throws>
        public virtual void save()
        {
            // Writes the document built by createDocument to the path from load or setFileName,
            // overwriting that file.
            XMLOutputter p = new XMLOutputter(XmlUtils.XML_FORMAT);
            java.io.File file = new java.io.File(fileName);
            java.io.FileWriter writer = new java.io.FileWriter(file);
            p.output(createDocument(), writer);
            writer.close();
        }

        private MdDocument createDocument()
        {
            // A JDOM element can have only one parent, so the query element is detached from its
            // current parent, such as the class metadata, before being placed in the new document;
            // saving therefore takes it out of that parent.
            MdElement p = (MdElement) queryElement.getParent();
            if (p != null)
            {
                p.removeContent(queryElement);
            }
            MdElement f = new MdElement("jdo");
            MdElement ns = new MdElement("namespace");
            // Package and class name come from mdClass, which must be set for saving to work.
            ns.setAttribute("name", MdUtils.getPackage(mdClass.getQName()));
            f.addContent(ns);
            MdElement cls = new MdElement("class");
            cls.setAttribute("name", MdUtils.getClass(mdClass.getQName()));
            ns.addContent(cls);
            cls.addContent(queryElement);
            return new MdDocument(f);
        }

        /// <summary>
        /// Orders queries by name with an ordinal comparison; the argument must be an MdQuery.
        /// </summary>
        public virtual int compareTo(System.Object o)
        {
            System.String mine = getName();
            System.String other = ((MdQuery) o).getName();
            return System.String.CompareOrdinal(mine, other);
        }

        public virtual System.String getTreeIcon()
        {
            return isSql() ? ICON_SQL : ICON_JDOQL;
        }

        public virtual bool hasErrors()
        {
            return error;
        }

        public virtual void setErrors(bool error)
        {
            this.error = error;
        }

        public virtual void setErrorMsg(System.String errorMsg)
        {
            this.errorMsg = errorMsg;
        }

        /// <summary>
        /// Returns the stored message passed through MdUtils.getErrorHtml, not the raw text.
        /// </summary>
        public virtual System.String getErrorMsg()
        {
            return MdUtils.getErrorHtml(errorMsg);
        }

        /// <summary>
        /// Two queries are equal when candidate class name, class and name all match, with null
        /// matching only null for each.
        /// </summary>
        public override bool Equals(System.Object o)
        {
            if (this == o)
            {
                return true;
            }
            if (!(o is MdQuery))
            {
                return false;
            }
            MdQuery mdQuery = (MdQuery) o;
            if (candidateClass != null?!candidateClass.Equals(mdQuery.candidateClass):mdQuery.candidateClass != null)
            {
                return false;
            }
            if (mdClass != null?!mdClass.Equals(mdQuery.mdClass):mdQuery.mdClass != null)
            {
                return false;
            }
            System.String name = getName();
            System.String otherName = mdQuery.getName();
            if (name != null?!name.Equals(otherName):otherName != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Combines the same three fields as Equals with multiplier 29, nulls counting as 0, so
        /// equal queries hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int result = candidateClass == null?0:candidateClass.GetHashCode();
            result = 29 * result + (mdClass != null?mdClass.GetHashCode():0);
            System.String name = getName();
            result = 29 * result + (name == null?0:name.GetHashCode());
            return result;
        }

        /// <summary>
        /// base.MemberwiseClone makes a shallow copy, so the copy shares the parameter list and
        /// query element with the original.
        /// </summary>
        public virtual System.Object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
    }
}
