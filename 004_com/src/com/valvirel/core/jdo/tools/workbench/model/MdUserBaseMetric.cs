namespace com.valvirel.core.jdo.tools.workbench.model;

using System;
using StringList = com.valvirel.core.util.StringList;
using StringListParser = com.valvirel.core.util.StringListParser;
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;

/// <summary>
/// An entry for the sequence metric page.
/// </summary>
public class MdUserBaseMetric {
    private String name;
    private String displayName;
    private String category;
    private String description;
    /// <summary>
    /// One of the CALC_ constants; setCalc and loadSettings do not check the range.
    /// </summary>
    private int calc;
    private int decimals;
    public const int CALC_RAW = 1;
    public const int CALC_AVERAGE = 2;
    public const int CALC_DELTA = 3;
    public const int CALC_DELTA_PER_SECOND = 4;

    public MdUserBaseMetric() {
        calc = MdUserBaseMetric.CALC_RAW;
    }

    /// <summary>
    /// Create entry out of a serialised settings string.
    /// 
    /// Throws IllegalArgumentException if s is invalid.
    /// </summary>
    public MdUserBaseMetric(String s) {
        calc = MdUserBaseMetric.CALC_RAW;
        loadSettings(s);
    }

    public virtual String getName() {
        String result = name;
        return result;
    }

    public virtual void setName(String name) {
        this.name = name;
    }

    public virtual String getDisplayName() {
        String result = displayName;
        return result;
    }

    public virtual void setDisplayName(String displayName) {
        this.displayName = displayName;
    }

    public virtual String getCategory() {
        String result = category;
        return result;
    }

    public virtual void setCategory(String category) {
        this.category = category;
    }

    public virtual String getDescription() {
        String result = description;
        return result;
    }

    public virtual void setDescription(String description) {
        this.description = description;
    }

    public virtual int getCalc() {
        return calc;
    }

    public virtual void setCalc(int calc) {
        this.calc = calc;
    }

    public virtual int getDecimals() {
        System.Int32 result = decimals;
        return result;
    }

    public virtual void setDecimals(int decimals) {
        this.decimals = decimals;
    }

    /// <summary>
    /// Return a String suitable for passing to the constructor.
    /// </summary>
    public virtual String saveSettings() {
        // The field order here must match loadSettings. The name is written unquoted, so it must
        // parse as a single token.
        StringList sl = new StringList();
        sl.append(name);
        sl.appendQuoted(displayName);
        sl.appendQuoted(category);
        sl.appendQuoted(description);
        sl.append(calc);
        sl.append(decimals);
        String result = sl.ToString();
        return result;
    }

    /// <summary>
    /// Load settings fom a string. If the string is invalid an
    /// IllegalArgumentException is thrown (and this instance possibly left
    /// in an inconsistant state).
    /// </summary>
    public virtual void loadSettings(String s) {
        // Fields are assigned one by one, so a parse error partway through leaves the earlier ones
        // replaced.
        StringListParser p = new StringListParser(s);
        name = p.nextString();
        displayName = p.nextQuotedString();
        category = p.nextQuotedString();
        description = p.nextQuotedString();
        calc = p.nextInt();
        decimals = p.nextInt();
    }

    public override String ToString() {
        // Null until a display name has been set or loaded.
        return displayName;
    }

    public virtual Object MemberwiseClone() {
        ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
}
