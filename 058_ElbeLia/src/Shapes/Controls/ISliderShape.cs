/*
 * Slider shape contract: a style, a bound control variable, a value with start and end values and
 * a tick frequency, a renderer for geometry and a painter for the current style, plus track
 * appearance, track selection, and quick-style setters for the track and the thumb.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace ElbeLia.Shapes.Controls;

public interface ISliderShape : IDrawingShape, ITextBox, IUpdateActionControl
{
    SliderStyle Style { get; set; }

    Zaldaren.Design.Triggers.IControlVariable Variable { get; set; }

    ISliderShapeRenderer SliderShapeRenderer { get; }

    ISliderPainter StylePainter { get; }

    float StartValue { get; set; }

    float EndValue { get; set; }

    float Value { get; set; }

    float TickFrequency { get; set; }

    IAppearance TrackAppearance { get; }

    /// <summary>
    /// Unlike TrackAppearance, the internal track appearance can also be set.
    /// </summary>
    IAppearance InternalTrackAppearance { get; set; }

    bool IsTrackSelected { get; set; }

    void ResetSliderPainter();

    void InvalidateStates(SliderStyle style);

    void SetTrackQuickStyle(IQuickStyle value);
    void SetThumbQuickStyle(IQuickStyle value);
}
