using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

/// <summary>
/// A recorded double click: always interactive.
/// </summary>
[Serializable]
public sealed class DoubleClickAction : ClickActionBase
{
    public const string LocalName = "dblClickAction";

    protected override XName XName => LocalName;

    public DoubleClickAction(IRecording recording, string controlText, IActionCreateInfo info) : base(recording, controlText, info)
    {
    }

    public DoubleClickAction(DoubleClickAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public DoubleClickAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private DoubleClickAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override bool Interactive => true;

    /// <summary>Only the left and the right double click have an icon.</summary>
    public override StockImages EventIcon => ActionType switch
    {
        ActionType.LeftDoubleClick => StockImages.RecordingActionLeftDoubleClick,
        ActionType.RightDoubleClick => StockImages.RecordingActionRightDoubleClick,
        _ => StockImages.None
    };
}
