using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Localization.Properties;

/// <summary>
///     A localized enum value (such as the thumbnail type of a video per language).
/// </summary>
[Serializable]
public sealed class LocalizedEnum<T> : LocalizedProperty<T> where T : struct, Enum
{
    public LocalizedEnum()
    {
    }

    public LocalizedEnum([NotNull] LocalizedEnum<T> other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public LocalizedEnum(XElement xelement, [NotNull] IXContext context) : base(xelement, context)
    {
    }

    private LocalizedEnum(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    ///     A name that is not a member of T reads as T's default.
    /// </summary>
    protected override T ReadValue(XElement element, string name, IXContext context)
    {
        Enum.TryParse(element.Value, out T value);
        return value;
    }

    protected override bool WriteValue(IXWriter writer, XElement element, string name, T value)
    {
        element.Value = value.ToString();
        return true;
    }
}
