namespace Zaldaren.Enums;

public static class TextDirectionExtensions
{
    /// <summary>
    /// The rotation of the text in degrees, clockwise: 90 for Rotated90, 270 for Rotated270, 0 for
    /// horizontal or unset text.
    /// </summary>
    public static int ToAngle(this TextDirection textDirection)
    {
        return textDirection switch
        {
            TextDirection.Rotated90 => 90,
            TextDirection.Rotated270 => 270,
            _ => 0,
        };
    }

    public static bool IsOneOf(this TextDirection textDirection, params TextDirection[] textDirections)
    {
        foreach (var direction in textDirections)
        {
            if (direction == textDirection)
            {
                return true;
            }
        }

        return false;
    }
}
