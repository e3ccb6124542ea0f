/*
 * Names three track shapes for a slider: round, square and mini.
 */
namespace ElbeLia.Shapes.Controls;

public enum SliderTrackType
{
    Round,
    Square,
    Mini
}
