namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// A smiley face's renderer.
/// </summary>
public interface ISmileyFaceShapeRenderer : IOffsetDrawingShapeRenderer
{
}
