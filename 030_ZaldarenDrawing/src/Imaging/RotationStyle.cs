/*
 * Chooses between two rotation styles, Base (0) and Center (1).
 */
namespace Zaldaren.Drawing.Imaging
{
    public enum RotationStyle
    {
        Base,
        Center
    }
}
