/*
 * Renders a single JavaScript const declaration from a name and a value.
 */
#nullable enable
using System;
using System.Globalization;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;

public class JavascriptConstAssignment
{
    string name;

    public JavascriptConstAssignment(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name
    {
        get => name;
        set => name = value;
    }

    public object Value { get; set; }

    public string GetString()
    {
        // IConvertible values, including numbers and strings, use the invariant culture, so 0.2f
        // prints as 0.2. Strings are written unquoted, so callers must quote them first.
        var value = Value is IConvertible c ? c.ToString(CultureInfo.InvariantCulture) : Value.ToString();

        return $"const {Name} = {value};";
    }
}
