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
/// A recorded single click: always interactive, its icon chosen by the mouse button.
/// </summary>
[Serializable]
public sealed class SingleClickAction : ClickActionBase, ISingleClickAction
{
    public const string LocalName = "singleClickAction";

    protected override XName XName => LocalName;

    public SingleClickAction(IRecording recording, string controlText, IActionCreateInfo info) : base(recording, controlText, info)
    {
    }

    public SingleClickAction(SingleClickAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public SingleClickAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private SingleClickAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override bool Interactive => true;

    /// <summary>Only left and right clicks have an icon of their own.</summary>
    public override StockImages EventIcon => ActionType switch
    {
        ActionType.LeftClick => StockImages.RecordingActionLeftClick,
        ActionType.RightClick => StockImages.RecordingActionRightClick,
        _ => StockImages.None
    };
}
