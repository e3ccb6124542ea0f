namespace Zaldaren.Drawing.Imaging.Shapes.Model;

public enum ArrowSize
{
    Size1,
}
