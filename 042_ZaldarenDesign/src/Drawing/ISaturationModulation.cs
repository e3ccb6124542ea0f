namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// The saturation scaling step of a theme colour; its Value is the factor in thousandths of a
    /// percent.
    /// </summary>
    public interface ISaturationModulation : IValueType
    {
    }
}
