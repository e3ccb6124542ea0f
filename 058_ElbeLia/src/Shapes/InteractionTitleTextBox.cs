/*
 * Text box for an interaction title that shows localized prompt text when no text has been entered
 * and stays on the page even when emptied. Its constructors only forward to TextBox for default,
 * copy, XML and serialization creation.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using CaptureStrings = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes;

[Serializable]
public sealed class InteractionTitleTextBox : TextBox
{
    /// <summary>
    /// Holds the same text as XName below, so the two must be changed together.
    /// </summary>
    public const string LocalName = "intrTitleTextBox";

    protected override XName XName => (XName)"intrTitleTextBox";

    /// <summary>
    /// The shown prompt text comes from the capture resources.
    /// </summary>
    public override string DefaultText => CaptureStrings.ClickToAddQuestionText;

    /// <summary>
    /// Returning false keeps the box even when its text is emptied.
    /// </summary>
    public override bool DeleteIfEmpty => false;

    public InteractionTitleTextBox()
    {
    }

    public InteractionTitleTextBox(InteractionTitleTextBox other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public InteractionTitleTextBox(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private InteractionTitleTextBox(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
