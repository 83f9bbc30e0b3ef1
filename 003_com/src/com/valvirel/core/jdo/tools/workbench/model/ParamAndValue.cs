/*
 * Holds one query parameter as a declaration string of the form "Type name" plus an entered value,
 * and turns the pair into a line of Java source that declares and initializes that parameter.
 * getResolvedString resolves the declared type to a class through getCls, then picks a wrapper,
 * string, date, big-number or locale initializer by the class's type code, and hands every other
 * type to getOIDString. Type names are resolved the same way in each place: first as a simple
 * built-in type, then against the query's metadata class, then through the query's import
 * declarations as parsed by getParsedImports. The public setters notify the owning MdQuery through
 * redoParams, while the Private setters only store the new value.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
	using OpenAccess.Sdk.CodeModelWrapper;
	using ImportNode = com.valvirel.core.jdo.query.ImportNode;
	using JavaCharStream = com.valvirel.core.jdo.query.JavaCharStream;
	using JDOQLParser = com.valvirel.core.jdo.query.JDOQLParser;
	using JDOQLParserTokenManager = com.valvirel.core.jdo.query.JDOQLParserTokenManager;
	using ParseException = com.valvirel.core.jdo.query.ParseException;
	using StringReader = java.io.StringReader;
	using StringBuffer = java.lang.StringBuffer;
	using StringTokenizer = java.util.StringTokenizer;
	using Integer_ = java.lang.Integer;
	using ClassNotFoundException = java.lang.ClassNotFoundException;
	using JDOUserException = OpenAccess.RT.JDOUserException;
	using Array = System.Array;
	using System;
	public partial class ParamAndValue {
		
		/// <summary>
		/// Owning query. It supplies the imports text and the metadata class and project used for
		/// type lookup, and its redoParams is called whenever a public setter changes this
		/// parameter.
		/// </summary>
		private MdQuery mdQuery;
		
		/// <summary>
		/// Trimmed declaration such as "Integer count". The type is the text before the first space
		/// and the name is the text after it.
		/// </summary>
		private string declaration;
		
		/// <summary>
		/// Entered value. getResolvedString casts it to string, so it must be a string or null
		/// whenever that method runs.
		/// </summary>
		private object value;
		
		public ParamAndValue(MdQuery mdQuery) {
			this.mdQuery = mdQuery;
		}
		
		public virtual void setDeclaration(string declaration) {
			// A null argument leaves the current declaration unchanged, but redoParams still runs.
			if (!(declaration == null)) {
				this.declaration = declaration.Trim();
			}
			mdQuery.redoParams();
		}
		
		public virtual void setPrivateDeclaration(string declaration) {
			// Stores the declaration the same way as setDeclaration, but the owning query is not
			// asked to rebuild its parameters.
			if (!(declaration == null)) {
				this.declaration = declaration.Trim();
			}
		}
		
		public virtual string getDeclaration() {
			return declaration;
		}
		
		public virtual void setValue(object value) {
			this.value = value;
			mdQuery.redoParams();
		}
		
		public virtual void setPrivateValue(object value) {
			// Stores the value without calling redoParams on the owning query.
			this.value = value;
		}
		
		public virtual object getValue() {
			return value;
		}
		
		/// <summary> The returns CodeModelWrapper Class for this type.</summary>
		private OpenAccess.Sdk.CodeModelWrapper.Class getCls() {
			// Returns null for an empty declaration. Otherwise it resolves the type name before
			// the first space, trying a simple built-in type, then the query's metadata class,
			// then each parsed import, and it stops at the first match.
			System.String className = null;
			try {
				if (declaration == null || declaration.Equals("")) {
					return null;
				}
				else {
					// Split the name and the type
					className = declaration.Substring(0, (declaration.IndexOf((System.Char) ' ')) - (0));
					
					Class cls = MDStaticUtils._toSimpleClass(className);
					if (cls == null) {
						// Was the class specified with a full package name
						MdClass mdc = mdQuery.getMdClass().findClass(className);
						
						// Or is this a local project class that needs to be imported?
						if (mdc == null) {
							ImportNode[] imports = getParsedImports();
							if (imports != null) {
								int n = imports.Length;
								for (int i = 0; i < n; i++) {
									ImportNode node = imports[i];
									
									// import (all)
									if (node.all) {
										// A wildcard import is tried by appending the type name to
										// the import's name. If that lookup misses, the
										// specific-import test still runs for the same node.
										mdc = mdQuery.getProject().findClass(node.name + className);
										
										if (mdc != null) {
											break;
										}
									}
									// import (specific)
									if (className.Equals(node.getClassName())) {
										// A specific import matches when its class part equals the
										// type name, and the import's full name is then looked up.
										// The loop ends here even if that lookup finds nothing.
										mdc = mdQuery.getProject().findClass(node.name);
										break;
									}
								}
							}
						}
						
						// Load the MD type and the MD package
						if (mdc != null) {
							cls = mdc.getCls();
						}
						
						// Reached when no route produced a class. The catch below rethrows it as a
						// JDOUserException that names the type which failed.
						if (cls == null) {
							throw new ClassNotFoundException(className);
						}
					}
					return cls;
				}
			}
			catch (ClassNotFoundException e) {
				throw new JDOUserException("Could not load class '" + className + "'");
			}
		}
		
		/// <summary>
		/// Parses the query's import declarations with the JDOQL parser. Missing, empty or
		/// unparsable import text yields an empty array rather than an error.
		/// </summary>
		public virtual ImportNode[] getParsedImports() {
			System.String strImports = mdQuery.getImports();
			if (strImports != null && strImports.Length > 0) {
				JDOQLParser parsedQuery = new JDOQLParser(new JDOQLParserTokenManager(new JavaCharStream(new StringReader(strImports))));
				try {
					return parsedQuery.declareImports();
				}
				catch (ParseException e) {
					return new ImportNode[0];
				}
			}
			else {
				return new ImportNode[0];
			}
		}
		
		public virtual string getStringName() {
			// Split the name and the value
			return (declaration.Substring(declaration.IndexOf((System.Char) ' '))).Trim();
		}
		
		public virtual string getStringType() {
			// Split the name and the value
			return (declaration.Substring(0, (declaration.IndexOf((System.Char) ' ', 1)) - (0))).Trim();
		}
		
		// get properly formatted string for this parameter
		public virtual string getResolvedString(string dateFormat) {
			// An empty declaration gives null. Otherwise the type code of the resolved class
			// selects which Java initializer to emit.
			if (declaration == null || declaration.Equals("")) {
				return null;
			}
			// Split the name and the value
			System.String name = getStringName();
			Class cls = this.getCls();
			
			System.String convertedValue = (System.String) value;
			
			// We only know how to handle certain object (Ids, Strings, Value types)
			int typeCode = MDStaticUtils.toTypeCode(cls);
			// Each wrapper type is reached by two codes; for example, 4 and 12 both emit Integer.
			// With declaration "Integer count" and value " 5 ", the result is "Integer count = new
			// Integer(5);\n". A null value gives " = null;\n" in every case.
			switch (typeCode) {
				case 1: 
				case 9: 
					return "Boolean " + name + (value != null?" = new Boolean(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 2: 
				case 10: 
					return "Byte " + name + (value != null?" = new Byte(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 3: 
				case 11: 
					return "Short " + name + (value != null?" = new Short(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 8: 
				case 16: 
					// Only the first character of the value is emitted, inside single quotes.
					return "Character " + name + (value != null?" = new Character('" + convertedValue.ToCharArray()[0] + "');\n":" = null;\n");
				
				case 4: 
				case 12: 
					return "Integer " + name + (value != null?" = new Integer(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 5: 
				case 13: 
					return "Long " + name + (value != null?" = new Long(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 6: 
				case 14: 
					return "Float " + name + (value != null?" = new Float(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 7: 
				case 15: 
					return "Double " + name + (value != null?" = new Double(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 17: 
					// String values are quoted without trimming, so spaces around the value are
					// kept.
					return "String " + name + (value != null?" = \"" + convertedValue + "\";\n":" = null;\n");
				
				case 20: 
					// The supplied date pattern is embedded as-is, and the value is parsed with it
					// when the generated code runs.
					return "Date " + name + (value != null?" = new java.text.SimpleDateFormat(\"" + dateFormat + "\").parse(\"" + convertedValue.Trim() + "\");\n":" = null;\n");
				
				case 19: 
					return "BigInteger " + name + (value != null?" = new BigInteger(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 18: 
					return "BigDecimal " + name + (value != null?" = new BigDecimal(" + convertedValue.Trim() + ");\n":" = null;\n");
				
				case 21: 
					return "Locale " + name + (value != null?toLocaleString(convertedValue.Trim()):" = null;\n");
				
				default: 
					// Any other type is treated as a persistent object. A non-null value becomes
					// an id lookup, while a null value reuses the declaration text as written.
					return (value != null)?getOIDString(convertedValue.Trim()):declaration + " = null;\n";
				
			}
		}
		
		/// <summary>
		/// Builds a pm.getObjectById statement. A value without a colon is used whole as the id,
		/// with the declared type as the class. A value like "Order:17" takes the class from before
		/// the colon and the id from after it. The declared parameter name is used in both forms.
		/// </summary>
		private string getOIDString(string oid) {
			// PM.getObjectById version 1 (no class prefix in the value)
			if (oid.IndexOf((System.Char) ':') == - 1) {
				Class cls = null;
				try {
					// Was the class specified with a full package name
					MdClass mdc = null;
					System.String className = this.getStringType();
					
					cls = MDStaticUtils._toSimpleClass(className);
					if (cls == null) {
						mdc = mdQuery.getMdClass().findClass(className);
						
						// Or is this a local project class that needs to be imported?
						if (mdc == null) {
							ImportNode[] imports = getParsedImports();
							if (imports != null) {
								int n = imports.Length;
								for (int i = 0; i < n; i++) {
									ImportNode node = imports[i];
									
									// import (all)
									if (node.all) {
										mdc = mdQuery.getProject().findClass(node.name + className);
										
										if (mdc != null) {
											break;
										}
									}
									// import (specific)
									if (className.Equals(node.getClassName())) {
										mdc = mdQuery.getProject().findClass(node.name);
										break;
									}
								}
							}
						}
						
						// Load the MD type and the MD package
						if (mdc != null) {
							cls = mdc.getCls();
						}
						
						if (cls == null) {
							throw new ClassNotFoundException(className);
						}
					}
				}
				catch (ClassNotFoundException e) {
					throw new JDOUserException("Could not load class '" + this.getStringType() + "'");
				}
				
				// The declaration uses the class's short name. With declaration "Order o" and
				// value "17", the result is "Order o =
				// pm.getObjectById(\n\tpm.newObjectIdInstance(Order.class,\"17\"),\n\tfalse);\n".
				System.String simpleName = stripClassName(cls.getName());
				return simpleName + " " + this.getStringName() + " = pm.getObjectById(\n\tpm.newObjectIdInstance(" + simpleName + ".class,\"" + oid.Trim() + "\"),\n\tfalse);\n";
			}
			
			// PM.getObjectById version 2 (looks like Class:value)
			System.String nameTypeValue = oid;
			
			// The tokenizer skips empty tokens, so "Order::17" reads as class "Order" with id
			// "17". Any tokens after the second are ignored.
			StringTokenizer st = new StringTokenizer(nameTypeValue, ":", false);
			Class oidCls = null;
			if (st.hasMoreTokens()) {
				// Deal with the class name token
				System.String className = st.nextToken().Trim();
				
				try {
					// Was the class specified with a full package name
					MdClass mdc = null;
					
					oidCls = MDStaticUtils._toSimpleClass(className);
					
					if (oidCls == null) {
						mdc = mdQuery.getMdClass().findClass(className);
						
						// Or is this a local project class that needs to be imported?
						if (mdc == null) {
							ImportNode[] imports = getParsedImports();
							if (imports != null) {
								int n = imports.Length;
								for (int i = 0; i < n; i++) {
									ImportNode node = imports[i];
									
									// import (all)
									if (node.all) {
										mdc = mdQuery.getProject().findClass(node.name + className);
										
										if (mdc != null) {
											break;
										}
									}
									// import (specific)
									if (className.Equals(node.getClassName())) {
										mdc = mdQuery.getProject().findClass(node.name);
										break;
									}
								}
							}
						}
						
						// Load the MD type and the MD package
						if (mdc != null) {
							oidCls = mdc.getCls();
						}
						
						if (oidCls == null) {
							throw new ClassNotFoundException(className);
						}
					}
				}
				catch (ClassNotFoundException e) {
					throw new JDOUserException("Could not load class '" + className + "'");
				}
				
				// With a class token but no id token, as in "Order:", nothing is generated and the
				// method returns null.
				if (st.hasMoreTokens()) {
					// Deal with the key value token
					System.String simpleName = stripClassName(oidCls.getName());
					return simpleName + " " + this.getStringName() + " = pm.getObjectById(\n\tpm.newObjectIdInstance(" + simpleName + ".class,\"" + st.nextToken().Trim() + "\"),\n\tfalse);\n";
				}
			}
			return null;
		}
		
		// Strip the package prefix from the class name
		private string stripClassName(string className) {
			// Keeps the text after the last dot, so "a.b.Order" becomes "Order". A name without a
			// dot is returned unchanged.
			int index = className.LastIndexOf((System.Char) '.');
			if (index == - 1) {
				return className;
			}
			else {
				return className.Substring(index + 1, (className.Length) - (index + 1));
			}
		}
	}
}
