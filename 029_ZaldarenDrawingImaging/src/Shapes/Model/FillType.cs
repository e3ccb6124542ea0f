namespace Zaldaren.Drawing.Imaging.Shapes.Model;

public enum FillType
{
    None,
    Solid,
    Gradient,
}
