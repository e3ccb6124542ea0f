using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Localization.Properties;

/// <summary>
///     A localized integer (such as a start time or a duration per language).
/// </summary>
[Serializable]
public sealed class LocalizedInt : LocalizedProperty<int>
{
    public LocalizedInt()
    {
    }

    public LocalizedInt([NotNull] LocalizedInt other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public LocalizedInt(XElement xelement, [NotNull] IXContext context) : base(xelement, context)
    {
    }

    private LocalizedInt(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    ///     Text that is not an invariant integer reads as 0.
    /// </summary>
    protected override int ReadValue(XElement element, string name, IXContext context)
    {
        int.TryParse(element.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
        return value;
    }

    protected override bool WriteValue(IXWriter writer, XElement element, string name, int value)
    {
        element.Value = value.ToString(CultureInfo.InvariantCulture);
        return true;
    }
}
