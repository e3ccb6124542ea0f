using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Controller;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// A wheel scroll, made as a drag with no click, no cursor during the movie and a caption without
/// an anchor.
/// </summary>
[Serializable]
public sealed class MouseWheelAction : MouseDragAction, IMouseWheelAction
{
    public new const string LocalName = "wheelAction";

    /// <summary>The modifier keys held while scrolling (for the caption only).</summary>
    private readonly Modifier modifier;

    protected override XName XName => LocalName;

    public MouseWheelAction(IRecording recording, IActionCreateInfo info, Modifier modifier) : base(recording, info)
    {
        this.modifier = modifier;
    }

    public MouseWheelAction(MouseWheelAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        modifier = other.modifier;
    }

    public MouseWheelAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private MouseWheelAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public Modifier Modifier => modifier;

    public override bool Interactive => false;

    protected override bool ShowCalloutAnchor => false;

    protected override bool ShowMouseDuringMovie => false;

    protected override bool HasClick => false;

    public override string ActionDescription(string languageCode) => GetWheelDescription(languageCode, false);

    public override string ActionDescriptionRTF(string languageCode) => GetWheelDescription(languageCode, true);

    /// <summary>
    /// Templates 2 to 7 are the pieces ModifierState joins into the modifier text; 0 is used when
    /// no modifier was held, 1 holds the joined text.
    /// </summary>
    private string GetWheelDescription(string languageCode, bool rtf)
    {
        string first = GetActionDescription(languageCode, rtf, true, 2, null, null);
        string notfirst = GetActionDescription(languageCode, rtf, true, 3, null, null);
        string capital = GetActionDescription(languageCode, rtf, true, 4, null, null);
        string capitalNot = GetActionDescription(languageCode, rtf, true, 5, null, null);
        string minus = GetActionDescription(languageCode, rtf, true, 6, null, null);
        string minusNot = GetActionDescription(languageCode, rtf, true, 7, null, null);

        string formattedModifier = new ModifierState(modifier).ToString(minusNot, first, notfirst, capital, capitalNot, minus);

        return string.IsNullOrEmpty(formattedModifier)
            ? GetActionDescription(languageCode, rtf, true, 0, null, null)
            : GetActionDescription(languageCode, rtf, true, 1, formattedModifier, null);
    }
}
