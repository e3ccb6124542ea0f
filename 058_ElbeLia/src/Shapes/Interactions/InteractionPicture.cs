/*
 * Builds a picture shape inside an interaction that rescales its sibling shapes when it is moved
 * or resized, so they keep their position and size relative to it. The field oldloc holds the
 * bounds from before a move. OnMoving stores them, and OnMoved compares them with the new bounds
 * and repositions every other child of the parent, each in its own undo group. Copying, several
 * kinds of animation and the rotation handle are turned off.
 */
using Zaldaren;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class InteractionPicture : Picture
{
    public const string LocalName = "intrPic";
    /// <summary>
    /// Bounds from before the current move; empty until the first location change sets it.
    /// </summary>
    private RectangleF oldloc = RectangleF.Empty;

    protected override XName XName => LocalName;

    public InteractionPicture()
    {
    }

    public InteractionPicture(InteractionPicture other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public InteractionPicture(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    InteractionPicture(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override bool SupportsEntranceAnimationByFirstLevel => false;

    public override bool SupportsExitAnimationByFirstLevel => false;

    public override bool SupportsExitAnimation => false;

    public override bool SupportsMotionPathAnimation => false;

    public override bool CanCopy => false;

    protected override Type LayerType => typeof(InteractionPictureLayer);

    protected override void OnLocationChanged(LocationEventArgs e)
    {
        base.OnLocationChanged(e);

        // Seeds oldloc on the first location change only, so the first OnMoved has a baseline;
        // after that only OnMoving updates it.
        if (oldloc.IsEmpty)
            oldloc = Location;
    }

    public override void OnMoving(MoveReason moveReason)
    {
        oldloc = Location;
        base.OnMoving(moveReason);
    }

    public override void OnMoved(MoveReason moveReason)
    {
        base.OnMoved(moveReason);

        ResetSiblingLocations(oldloc, Location);
    }

    void ResetSiblingLocations(RectangleF oldLoc, RectangleF newLoc)
    {
        if (Parent is not null)
            foreach (var shape in Parent.Children.AsReadOnly())
                if (shape != this)
                {
                    var loc = shape.Location;
                    // Example: the old bounds are 100 high at Y 50 and the new bounds are 200 high
                    // at Y 60. A sibling at Y 70 sits 20 below the old top, so it moves to 60 + 20
                    // × 2 = 100, and its height doubles.
                    var verticalScale = newLoc.Height / oldLoc.Height;
                    var horizontalScale = newLoc.Width / oldLoc.Width;
                    var verticalOffset = loc.Y - oldLoc.Y;
                    var horizontalOffset = loc.X - oldLoc.X;
                    var newTop = newLoc.Top + verticalOffset * verticalScale;
                    var newLeft = newLoc.Left + horizontalOffset * horizontalScale;
                    var newLocation =
                        new RectangleF(newLeft, newTop, loc.Width * horizontalScale, loc.Height * verticalScale);
                    using (var ugrp = UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.Move, null))
                    {
                        ugrp.Add(shape);
                        shape.Location = newLocation;
                    }
                }
    }
}

public sealed class InteractionPictureLayer(Layers layers, IShape shape) : PictureLayer(layers, shape)
{
    public override Handles SizeHandles
    {
        // Removes the rotation flag from whatever handles the base layer offers, so the picture
        // shows no rotation handle; the setter passes values through unmasked.
        get => base.SizeHandles & ~Handles.Rotation;
        set => base.SizeHandles = value;
    }
}
