namespace Zaldaren.Drawing.Imaging.Shapes.Model;

public enum JoinType
{
    Round,
    Bevel,
    Miter,
}
