/*
 * Declares the serializable slider shape, a DrawingShape implementing ISliderShape. It holds the
 * default range, tick and update settings, the key prefixes that separate thumb and track
 * appearances, and the slider XML name. It switches off grouping, shape-type changes, inline
 * editing, text formatting, emphasis animation and text export.
 */
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using System;
using Zaldaren.Enums;
namespace ElbeLia.Shapes.Controls;

[Serializable]
public sealed partial class SliderShape : DrawingShape, ISliderShape
{
    private const float DefaultStartValue = 0f;
    private const float DefaultEndValue = 10f;
    private const float DefaultValue = 0.0f;
    private const float DefaultTickFrequency = 1f;
    /// <summary>
    /// Lower bound used when clamping TickFrequency; the upper bound is the range width.
    /// </summary>
    private const float DefaultTickFrequencyMinValue = 0.01f;
    private const TickStyle DefaultTickStyle = TickStyle.None;
    private const DraggableControlUpdateAction DefaultUpdateAction = DraggableControlUpdateAction.Drag;
    public const string LocalName = "slider";
    
    /// <summary>
    /// Track appearance, kept apart from the base Appearance that draws the thumb.
    /// </summary>
    private IAppearance trackAppearance;

    /// <summary>
    /// Appearance key prefixes, followed by the style number in GetDefaultShapeAppearanceKeys.
    /// </summary>
    public const string SliderThumbKeyName = "SliderThumb";
    public const string SliderTrackKeyName = "SliderTrack";

    protected override XName XName => LocalName;
    
    public override Size DefaultSize => new Size(100, 40);
    public override bool ShowUICues => true;
    public override bool CanGroup => false;
    public override bool CanChangeShapeType => false;
    public override bool CanInlineEdit => false;
    public override bool CanFormatText => false;
    public override bool SupportsEmphasisAnimation => false;
    public override bool SupportsEffect(VisualEffect effect)
    {
        return base.SupportsEffect(effect);
    }
    protected override bool ShouldExportText() => false;
}
