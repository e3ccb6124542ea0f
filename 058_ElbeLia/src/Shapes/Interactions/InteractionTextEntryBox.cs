/*
 * Builds a short-answer interaction shape, saved under intrTextEntryBox and named with the
 * localized TextEntry string, which cannot be copied or cut but can be deleted. Deleting it first
 * deletes every shape on the slide that implements IInteractionBaseShape, through its
 * time-collection item interface, and then deletes this shape through the base class.
 */
using Zaldaren;
using Zaldaren.Drawing.Imaging;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Controls;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class InteractionTextEntryBox : ShortAnswerBase
{
    public const string LocalName = "intrTextEntryBox";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        // Assigned after base initialization, so the localized TextEntry string is the name that
        // remains.
        name = Properties.CaptureResources.Resources.TextEntry;
    }

    public InteractionTextEntryBox()
    {
    }

    public InteractionTextEntryBox(InteractionTextEntryBox other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public InteractionTextEntryBox(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    InteractionTextEntryBox(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override string DefaultName => Properties.CaptureResources.Resources.TextEntry;

    protected override string InteractionTypeId => "Text Entry";

    public override bool CanCopy => false;

    public override bool CanCut => false;

    protected override Type LayerType => typeof(InteractionTextEntryLayer);

    public override bool CanDelete => true;

    public override void Delete()
    {
        // ToList takes a snapshot first, so the loop does not walk Slide.Shapes while items in it
        // are being deleted; this shape may be among them if it implements that interface.
        foreach (var interactionBaseShape in Slide.Shapes.OfType<IInteractionBaseShape>().ToList())
            (interactionBaseShape as ITimeCollectionItem).Delete();
        base.Delete();
    }
}

public sealed class InteractionTextEntryLayer(Layers layers, IShape shape) : ShortAnswerLayer(layers, shape);
