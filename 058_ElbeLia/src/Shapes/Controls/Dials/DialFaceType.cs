/*
 * Distinguishes a dial's background face from its foreground face; ShouldPaintBevel takes it as
 * its second argument.
 */
namespace ElbeLia.Shapes.Controls.Dials;

public enum DialFaceType
{
    Background,
    Foreground
}
