/*
 * Represents a recorded tooltip as a window action that also remembers the control rectangle under
 * the mouse. The rectangle is carried through copying, through XML as a trailing ctrlLoc element,
 * and through binary serialization under a fixed key. No slides are built for this action.
 */
using MessagePack;
using Zaldaren;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

[Serializable]
public sealed class TooltipAction : WindowAction, ITooltipAction
{
    /// <summary>
    /// Element name used both by XName when writing and by ActionFactory when choosing this type on
    /// read.
    /// </summary>
    public const string LocalName = "toolTipAction";
    private Rectangle controlLocationAtMouse;

    protected override XName XName => LocalName;

    public TooltipAction(IRecording recording, IActionCreateInfo info, Rectangle controlLocationAtMouse) : base(
        recording, info)
    {
        // Only this constructor sets the white background; the copy and XML constructors do not
        // touch it here.
        BackgroundColor = Color.White;
        this.controlLocationAtMouse = controlLocationAtMouse;
    }

    public TooltipAction(TooltipAction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        controlLocationAtMouse = other.controlLocationAtMouse;
    }

    public TooltipAction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public Rectangle ControlLocationAtMouse
    {
        get => controlLocationAtMouse;
        set => controlLocationAtMouse = value;
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        xelement.Add(controlLocationAtMouse.CreateXElement((XName)"ctrlLoc"));

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        // Base fields are read first, then this class's child element: the last "ctrlLoc", since
        // ActionBase writes its own control location under the same name before it.
        base.ReadXElement(xelement, context);
        controlLocationAtMouse = xelement.Elements((XName)"ctrlLoc").Last().ToRectangle();
    }

    #region Serialization

    private TooltipAction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Reads the same key that GetObjectData writes, so renaming one without the other breaks
        // loading.
        controlLocationAtMouse = (Rectangle)Zaldaren.Runtime.Serialization.Serialization.GetValue(
            info, "controlLocationAtMouse", typeof(Rectangle));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("controlLocationAtMouse", controlLocationAtMouse);
    }

    #endregion

    public override ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene,
        Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide)
    {
        // Returns null instead of an array, so a tooltip contributes no slides of its own.
        return null;
    }
}
