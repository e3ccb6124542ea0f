/*
 * Gallery button that shows a sample line drawn in one compound line style, with its text hidden
 * and a fixed 68 by 20 pixel footprint. The constructor looks up the style's stroke pattern, and
 * DrawContent paints a white backdrop and one horizontal line with that pattern. The tooltip text
 * comes from the same style's description. CompoundEventArgs carries a chosen style to event
 * handlers.
 */
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Controls;

public sealed class CompoundGalleryButton: RibbonGalleryButton
{
    public CompoundType CompoundType { get; }

    public float[] CompoundPattern { get; }

    private void InitializeComponent()
    {
        ShowText = false;
    }

    protected override bool SupportsLivePreview => true;

    protected override Size MeasureContent()
    {
        return new Size(68, 20);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // Returns the fixed size minus the padding; for example, 2 pixels of padding on every side
        // gives 64 by 16.
        return new Size(68 - Padding.Horizontal, 20 - Padding.Vertical);
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        var bounds = ContentBounds;
        var boundsWithoutPadding = BoundsWithoutPadding;
        boundsWithoutPadding.Inflate(1,1);

        context.Graphics.FillRectangle(Brushes.White, boundsWithoutPadding);

        // Pen width per style: 6 for ThickThin, 12 for Triple, 8 for the rest. With a 20 pixel
        // content height and width 8, top = (20 - 8) / 2 = 6.
        float size = CompoundType == CompoundType.ThickThin ? 6 : CompoundType == CompoundType.Triple ? 12f : 8f;
        // Math.Ceiling keeps the offset whole; for Triple, a width of 12 on 20 pixels of content
        // gives top = 4.
        int top = bounds.Top + (bounds.Height - (int) Math.Ceiling(size))/2;
        using (Pen pen = new Pen(Color.Black, size))
        {
            // A null or empty pattern leaves a solid pen of the chosen width.
            if (CompoundPattern != null && CompoundPattern.Length > 0)
            {
                pen.CompoundArray = CompoundPattern;
            }
            context.Graphics.DrawLine(pen, bounds.Left + 4, top, bounds.Right - 4 , top);
        }
        
        
    }
    
    public override SuperToolTip ToolTip
    {
        get
        {
            SuperToolTip toolTip = base.ToolTip;
            // Built on first read and stored in the base property, so later reads reuse it; a
            // tooltip set from outside is returned instead.
            if (toolTip == null)
            {
                toolTip = new SuperToolTip(CompoundTypeAttribute.GetCompoundTypeDescription(CompoundType));
                base.ToolTip = toolTip;
            }

            return toolTip;
        }
        set => base.ToolTip = value;
    }

    public CompoundGalleryButton(CompoundType compoundType)
    {
        InitializeComponent();
        CompoundType = compoundType;
        CompoundPattern = CompoundTypeAttribute.GetCompoundTypePattern(CompoundType);
    }
}

public sealed class CompoundEventArgs : EventArgs
{
    public CompoundType CompoundType { get; }

    public CompoundEventArgs(CompoundType compoundType)
    {
        CompoundType = compoundType;
    }
}
