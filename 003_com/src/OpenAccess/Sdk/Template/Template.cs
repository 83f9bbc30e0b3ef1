/*
 * Merges a line-based template file with a map of values and writes the result to a Writer. merge
 * reads the file line by line and passes each line to processLine, which splits it into tokens,
 * handles the '#if', '#foreach' and '#end' directives, and replaces each '$name' with the map's
 * value. An '#if' sets flags that suppress output until its '#end'. A '#foreach' records its body
 * in linesCollection, and writeForeach then replays that body through processLine once per
 * element, with the loop variable bound in the map. The flags, loop names and map are instance
 * fields shared by these calls, and merge resets only openIf, openForeach and openIfIsFalse before
 * it starts.
 */
using System;
using System.Text;
using OpenAccess;
using java.io;
using java.util;
using vjsharp = com.ms.vjsharp.lang;
using vjcor = com.ms.vjsharp.cor;

namespace OpenAccess.Sdk.Template {
    public partial class Template {
        private readonly bool debug;
        /// <summary>
        /// Path of the template file; merge opens it again on every call.
        /// </summary>
        private string template;
        /// <summary>
        /// True between an '#if' and its '#end'; outside a loop only one '#if' may be open at a
        /// time.
        /// </summary>
        public bool openIf;
        /// <summary>
        /// While true, tokens and line breaks are dropped instead of written; it holds the negation
        /// of the current condition.
        /// </summary>
        public bool openIfIsFalse;
        public bool openForeach;
        /// <summary>
        /// Set while a loop body being recorded contains an '#if' whose '#end' has not yet been
        /// seen, so that '#end' is stored in the body instead of closing the loop.
        /// </summary>
        public bool nestedOpenIf;
        /// <summary>
        /// Raw text of the loop body, collected before any '$' substitution and read again for each
        /// element.
        /// </summary>
        public StringWriter linesCollection;
        /// <summary>
        /// Loop variable name and collection key, taken from '#foreach ($variable in $set)'.
        /// </summary>
        public string variable;
        public string set;
        /// <summary>
        /// Holds the values for '$' lookups. writeForeach writes the loop variable and ISNOTLAST
        /// into it, so the map passed to merge is changed.
        /// </summary>
        public Map map;
        [vjcor.JavaFlags(0)]
        public Template(string template) {
            debug = false;
            this.template = template;
        }
        /// <summary>
        /// Clears the if and foreach flags so the same Template can be merged again after a
        /// completed merge.
        /// </summary>
        private void init() {
            this.openIf = false;
            this.openForeach = false;
            this.openIfIsFalse = false;
        }
        [vjcor.JavaThrownExceptions("1;java/lang/Exception;")]
        [vjcor.JavaFlags(0)]
        public virtual void merge(Map map, Writer writer) {
            Template self = this;
            self.init();
            this.map = map;
            BufferedReader template = null;
            try {
                template = new BufferedReader(new FileReader(this.template));
                string line;
                while ((line = template.readLine()) != null) {
                    self.processLine(line, writer);
                }
                // An '#if' or '#foreach' still open at the end of the file is an error, raised
                // after the lines before it were already emitted.
                if (this.openIf || this.openForeach) {
                    throw new java.lang.RuntimeException("#if or #foreach not closed in template file!");
                }
            }
            finally {
                // The reader is closed even when processing throws; writer is left for the caller
                // to flush and close.
                if (template != null) {
                    template.close();
                }
            }
        }
        /// <summary>
        /// Skips single ' ' and '\t' tokens, since the tokenizer returns each delimiter on its own,
        /// and returns the next other token; reaching the end of the line throws.
        /// </summary>
        private string nextNonBlank(StringTokenizer t) {
            string tok;
            while (t.hasMoreTokens()) {
                tok = t.nextToken();
                if (!vjsharp.StringImpl.equals(tok, " ") && !vjsharp.StringImpl.equals(tok, "\t")) {
                    return tok;
                }
            }
            throw new java.lang.RuntimeException("unexpected end of line");
        }
        /// <summary>
        /// Unlike nextNonBlank, takes the very next token without skipping blanks, so '&amp; &amp;'
        /// is rejected where '&amp;&amp;' is required.
        /// </summary>
        private string next(StringTokenizer t) {
            if (!t.hasMoreTokens()) {
                throw new java.lang.RuntimeException("unexpected end of line");
            }
            string tok = t.nextToken();
            return tok;
        }
        /// <summary>
        /// Reads a name after '$' in any of the forms '$name', '${name}' and '$(name)'. An opening
        /// bracket must be followed directly by the name, and the matching closer is then required,
        /// with blanks allowed before it. Example: with name mapped to "Foo", '$(name)' yields
        /// "Foo"; a key that is missing or mapped to null throws.
        /// </summary>
        private string getValue(StringTokenizer t) {
            Template self = this;
            string after = null;
            if (!t.hasMoreTokens()) {
                throw new java.lang.RuntimeException("unexpected end of line");
            }
            string tok = t.nextToken();
            if (vjsharp.StringImpl.equals(tok, "{") || vjsharp.StringImpl.equals(tok, "(")) {
                after = !vjsharp.StringImpl.equals(tok, "{") ? ")" : "}";
                if (!t.hasMoreTokens()) {
                    throw new java.lang.RuntimeException("unexpected end of line");
                }
                tok = t.nextToken();
            }
            object val = this.map.get(tok);
            if (val == null) {
                throw new java.lang.RuntimeException(new StringBuilder().Append("no value found for: ").Append(tok).ToString());
            }
            // For a plain '$name', what is null, so nothing more is read and the following token
            // is left for the caller.
            self.consume(t, after);
            string result = vjsharp.ObjectImpl.toString(val);
            return result;
        }
        /// <summary>
        /// Returns at once when what is null; otherwise the next non-blank token must equal what
        /// exactly, or the exception names both.
        /// </summary>
        private void consume(StringTokenizer t, string what) {
            Template self = this;
            if (what == null) {
                return;
            }
            string tok = self.nextNonBlank(t);
            if (!vjsharp.StringImpl.equals(tok, what)) {
                throw new java.lang.RuntimeException(new StringBuilder().Append(new StringBuilder().Append(new StringBuilder().Append("expected: ").Append(what).ToString()).Append(" but found: ").ToString()).Append(tok).ToString());
            }
        }
        [vjcor.JavaThrownExceptions("1;java/lang/Exception;")]
        private void processLine(string line, Writer writer) {
            bool returnTokens = true;
            Template self = this;
            // Delimiters are returned as tokens, so '_' and '.' split names: '$my_var' looks up
            // "my" and then writes '_var' as literal text.
            StringTokenizer t = new StringTokenizer(line, "#$(){} \t\n\r\u000C;.,&|![]<>_", returnTokens);
            while (t.hasMoreTokens()) {
                string tok = t.nextToken();
                // Every '#' starts a directive, and the command word must follow it with no space.
                // A '#' at the end of a line throws, so a literal '#' cannot pass through.
                if (vjsharp.StringImpl.equals(tok, "#")) {
                    if (!t.hasMoreTokens()) {
                        throw new java.lang.RuntimeException("unexpected \'#\'!");
                    }
                    string cmd = t.nextToken();
                    if (vjsharp.StringImpl.equals(cmd, "if")) {
                        if (this.openIf) {
                            throw new java.lang.RuntimeException("nested #if or #foreach not supported!");
                        }
                        else {
                            // Inside a loop body the '#if' is only recorded. The rest of its line,
                            // condition included, reaches the body through the openForeach branch
                            // below and is evaluated when writeForeach replays it.
                            if (this.openForeach) {
                                this.linesCollection.write("#if");
                                this.nestedOpenIf = true;
                            }
                            else {
                                this.openIf = true;
                                // XOR with true negates the result, so openIfIsFalse is true when
                                // the condition is false. Tokens after the closing ')' on this
                                // line are then written or dropped according to that flag.
                                this.openIfIsFalse = self.evaluateIfCondition(t) ^ returnTokens;
                            }
                        }
                    }
                    else if (vjsharp.StringImpl.equals(cmd, "foreach")) {
                        if (this.openIf || this.openForeach) {
                            throw new java.lang.RuntimeException("nested #if or #foreach not supported!");
                        }
                        // Expects '(', '$', name, 'in', '$', name and ')', with blanks allowed
                        // between them, e.g. '#foreach ($item in $items)'. Anything after ')' on
                        // this line is recorded as the start of the body.
                        self.consume(t, "(");
                        self.consume(t, "$");
                        this.variable = self.nextNonBlank(t);
                        self.consume(t, "in");
                        self.consume(t, "$");
                        this.set = self.nextNonBlank(t);
                        self.consume(t, ")");
                        this.openForeach = true;
                        this.linesCollection = new StringWriter();
                    }
                    else if (vjsharp.StringImpl.equals(cmd, "end")) {
                        if (!this.openIf && !this.openForeach) {
                            throw new java.lang.RuntimeException("unexpected \'#end\'");
                        }
                        // Inside a loop, an '#end' that closes a recorded '#if' is stored in the
                        // body; any other '#end' ends the loop, and the body is replayed at once.
                        if (this.openForeach) {
                            if (this.nestedOpenIf) {
                                this.linesCollection.write("#end");
                                this.nestedOpenIf = false;
                            }
                            else {
                                self.writeForeach(writer);
                            }
                        }
                        else {
                            // Closing an '#if' clears openIfIsFalse, so the rest of this line and
                            // its line break are written even when the condition was false.
                            this.openIf = false;
                            this.openIfIsFalse = false;
                        }
                    }
                    else {
                        throw new java.lang.RuntimeException(new StringBuilder().Append("unknown command: ").Append(cmd).ToString());
                    }
                    continue;
                }
                // While recording, tokens are kept raw with '$' unresolved, so substitution uses
                // each iteration's loop value.
                if (this.openForeach) {
                    this.linesCollection.write(tok);
                    continue;
                }
                // Under a false condition the token is dropped; a '$' and the name after it are
                // each dropped here, one token at a time.
                if (!this.openIfIsFalse) {
                    writer.write(self.replace(t, tok));
                    continue;
                }
            }
            // Each processed line ends in "\r\n" whatever line ending the input used, except lines
            // that lie inside a false '#if'. While a loop is open, the break goes into the body.
            if (this.openForeach) {
                this.linesCollection.write("\r\n");
            }
            else if (!this.openIfIsFalse) {
                writer.write("\r\n");
            }
        }
        /// <summary>
        /// Only a '$' triggers a lookup, which consumes the name tokens from t; any other token
        /// comes back unchanged.
        /// </summary>
        private string replace(StringTokenizer t, string tok) {
            Template self = this;
            string mapTo;
            if (vjsharp.StringImpl.equals(tok, "$")) {
                mapTo = self.getValue(t);
            }
            else {
                mapTo = tok;
            }
            return mapTo;
        }
        [vjcor.JavaThrownExceptions("1;java/lang/Exception;")]
        private void writeForeach(Writer writer) {
            Template self = this;
            // Cleared first so that replayed body lines are processed and written rather than
            // recorded again.
            this.openForeach = false;
            // The set key must map to a Collection of strings. A missing key skips the body but
            // still restores the variable below.
            Collection foreachLine = (Collection)this.map.get(this.set);
            // Saves the variable's previous value, or null if it had none, to put back after the
            // loop.
            string oldValue = (string)this.map.get(this.variable);
            if (foreachLine != null) {
                int i = 0;
                int size = foreachLine.size();
                Iterator each = foreachLine.iterator();
                while (each.hasNext()) {
                    string o = (string)each.next();
                    this.map.put(this.variable, o);
                    // ISNOTLAST is true for every element except the last. Example: three elements
                    // give true, true, false, so a body can use '#if ($ISNOTLAST)' to emit
                    // separators.
                    if ((i = i + 1) == size) {
                        this.map.put("ISNOTLAST", new java.lang.Boolean(false));
                    }
                    else {
                        this.map.put("ISNOTLAST", new java.lang.Boolean(true));
                    }
                    // The recorded body is re-read for each element, and every line goes back
                    // through processLine, so '#if' blocks in the body are evaluated per element.
                    BufferedReader template = new BufferedReader(new StringReader(this.linesCollection.ToString()));
                    string line;
                    while ((line = template.readLine()) != null) {
                        self.processLine(line, writer);
                    }
                }
            }
            // Puts the saved value back; if the variable had none it is now mapped to null, which
            // getValue treats as missing. ISNOTLAST stays in the map.
            this.map.put(this.variable, oldValue);
            this.linesCollection = null;
        }
        /// <summary>
        /// Parses '($a)', '($a &amp;&amp; $b ...)' or '($a || $b ...)'. A value counts as true only
        /// if its text equals "true", ignoring case. Mixing '&amp;&amp;' and '||' throws. Example:
        /// with a="TRUE" and b="no", '($a &amp;&amp; $b)' gives true &amp;&amp; false = false.
        /// </summary>
        private bool evaluateIfCondition(StringTokenizer t) {
            Template self = this;
            bool result;
            bool and = false;
            bool or = false;
            self.consume(t, "(");
            self.consume(t, "$");
            string var = self.getValue(t);
            result = vjsharp.StringImpl.equalsIgnoreCase(var, "true");
            var = self.nextNonBlank(t);
            for (; !vjsharp.StringImpl.equals(var, ")"); var = self.nextNonBlank(t)) {
                if (vjsharp.StringImpl.equals(var, "&")) {
                    var = self.next(t);
                    if (!vjsharp.StringImpl.equals(var, "&")) {
                        throw new java.lang.RuntimeException(new StringBuilder().Append("\'&&\' expected, but found: ").Append(var).ToString());
                    }
                    if (or) {
                        throw new java.lang.RuntimeException("expression not supported");
                    }
                    and = true;
                }
                else if (vjsharp.StringImpl.equals(var, "|")) {
                    var = self.next(t);
                    if (!vjsharp.StringImpl.equals(var, "|")) {
                        throw new java.lang.RuntimeException(new StringBuilder().Append(new StringBuilder().Append("\'||\' expected, but found: \'").Append(var).ToString()).Append("\'").ToString());
                    }
                    if (and) {
                        throw new java.lang.RuntimeException("expression not supported");
                    }
                    or = true;
                }
                else if (vjsharp.StringImpl.equals(var, "$")) {
                    bool secondValue = vjsharp.StringImpl.equalsIgnoreCase(self.getValue(t).ToString(), "true");
                    if (and) {
                        result = result && secondValue;
                    }
                    else {
                        result = result || secondValue;
                    }
                }
                else {
                    // Any other token, such as '!' or a bare word, is rejected.
                    throw new java.lang.RuntimeException(new StringBuilder().Append("invalid character: ").Append(var).ToString());
                }
            }
            return result;
        }
        [vjcor.JavaFlags(4227076)]
        public virtual object MemberwiseClone() {
            vjsharp.ObjectImpl.clone(this);
            object copy = base.MemberwiseClone();
            return copy;
        }
        [vjcor.JavaFlags(4227073)]
        public override string ToString() {
            return vjsharp.ObjectImpl.jloToString(this);
        }
    }
}
