namespace Zaldaren.Drawing.Imaging.Shapes.Model;

public enum LineType
{
    None,
    Solid,
}
