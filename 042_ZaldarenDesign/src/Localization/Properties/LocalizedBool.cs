using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Localization.Properties;

/// <summary>
///     A localized bool.
/// </summary>
[Serializable]
public sealed class LocalizedBool : LocalizedProperty<bool>
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="LocalizedBool" /> class.
    /// </summary>
    public LocalizedBool()
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="LocalizedBool" /> class.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <param name="copyOptions">The copy options.</param>
    public LocalizedBool([NotNull] LocalizedBool other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="LocalizedProperty{T}" /> class.
    /// </summary>
    /// <param name="xelement">The xelement.</param>
    /// <param name="context">The context.</param>
    public LocalizedBool(XElement xelement, [NotNull] IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="LocalizedBool"/> class.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    private LocalizedBool(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    ///     Called when [read element].
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="name">The name.</param>
    /// <param name="context"></param>
    protected override bool ReadValue(XElement element, string name, IXContext context)
    {
        // Any text that bool.TryParse rejects, including an empty element, reads as false instead
        // of throwing, so a malformed entry still yields a stored value for that language.
        bool.TryParse(element.Value, out var readCaptions);
        return readCaptions;
    }

    /// <summary>
    ///     Writes the element.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="element">The element.</param>
    /// <param name="name">The name.</param>
    /// <param name="value">The value.</param>
    protected override bool WriteValue(IXWriter writer, XElement element, string name, bool value)
    {
        // Writes "True" or "False", which the ReadValue parse accepts regardless of case;
        // returning true tells CreateXElement to keep the element, so every language entry is
        // written, false ones included.
        element.Value = value.ToString();
        return true;
    }
}
