namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// An arc's renderer.
/// </summary>
public interface IArcShapeRenderer : IArcDrawingShapeRenderer
{
}
