/*
 * Exposes not-equal sizing and a slash angle, plus the smallest slash angle for given bounds.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Equation
{
    public interface INotEqualShapeRenderer :IDrawingShapeRenderer
    {
        float NotEqualHeight { get; set; }
        float SlashAngle { get; set; }
        float SpaceHeight { get; set; }
        float GetMinSlashAngle(RectangleF bounds);
    }
}
