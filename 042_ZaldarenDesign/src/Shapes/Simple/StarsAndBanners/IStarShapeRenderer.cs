/*
 * Adds a settable point count to the radius-based renderer contract for stars.
 */
namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    public interface IStarShapeRenderer:IRadiusDrawingShapeRenderer
    {
        int Points { get; set; }
    }
}
