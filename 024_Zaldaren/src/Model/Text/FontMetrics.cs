namespace Zaldaren.Model.Text;

/// <summary>
/// The vertical metrics of a font at a size, in the units the rendering engine lays text out in.
/// </summary>
public class FontMetrics
{
    public float LineHeight { get; set; }

    public float Ascent { get; set; }

    public float Descent { get; set; }

    public float LineGap { get; set; }

    public float UnderlinePosition { get; set; }

    public float UnderlineThickness { get; set; }

    public float XHeight { get; set; }
}
