namespace Zaldaren.Drawing.Imaging.Shapes.Model;

public enum CapType
{
    Round,
    Square,
    Flat,
}
