/*
 * Exposes the bar height and spacing for an equals-sign renderer contract.
 */
namespace Zaldaren.Design.Shapes.Simple.Equation
{
    public interface IEqualShapeRenderer
    {
        float EqualHeight { get; set; }
        float SpaceHeight { get; set; }
    }
}
