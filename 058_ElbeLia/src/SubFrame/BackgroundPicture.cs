/*
 * Defines a still picture kept at the bottom of a slide, laid out from its image size with no size
 * handles or hand cursor. It reports false to timeline display queries yet always publishes, at
 * JPEG quality 100 with asset optimization off, and sits at stage depth 1, against depth 2 for
 * ActionSubFrame.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes;
using Zaldaren.Timeline.Interfaces.Model;

namespace ElbeLia.SubFrame;

[Serializable]
public sealed class BackgroundPicture : Picture, IBackgroundPictureShape
{
    #region Constructors

    public const string LocalName = "backPic";

    public BackgroundPicture()
    {
    }

    public BackgroundPicture(BackgroundPicture other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public BackgroundPicture(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion

    protected override XName XName => LocalName;

    /// <summary>
    /// The base Initialize runs first so the slide and image are in place before InitializeLocation
    /// reads them.
    /// </summary>
    public override void Initialize(ISlideBase slide, Image image, string customName = null)
    {
        base.Initialize(slide, image, customName);
        UseHandCursor = false;
        Layer.SizeHandles = Handles.None;

        InitializeLocation();
    }

    /// <summary>
    /// Reports false to the timeline interface, independent of CanPublish, which is always true.
    /// </summary>
    bool ITime.CanShow => false;

    public override bool CanPublish => true;

    protected override Type LayerType => typeof(BackgroundPictureLayer);

    protected override ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
    {
        return new BackgroundPictureLayer(layers, shape) { SizeHandles = Handles.None };
    }

    /// <summary>
    /// Returns the image's larger side, e.g. 800 for an 800x600 image.
    /// </summary>
    protected override int? GetMaxImageSizeOverride(Image image)
    {
        return Math.Max(image.Width, image.Height);
    }

    public override bool KeepOnBottom => true;

    public override int GetJpegQuality(IPlayerService playerService) => 100;

    public override bool OptimizeAsset => false;

    private void InitializeLocation()
    {
        // The image container is disposed when the method returns; with no image the location is
        // left unchanged, otherwise it is fitted from a slide-sized and an image-sized rectangle
        // at the origin.
        using var container = GetImage();
        var image = container?.Image;
        if (image is null)
        {
            return;
        }

        Location = DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, Slide.Size),
            new Rectangle(Point.Empty, image.Size));
    }

    protected override void InitializeStageObject(Zaldaren.Design.InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);
        args.StageObject.Depth = 1;
    }

    #region Serialization

    private BackgroundPicture(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    #endregion
}
