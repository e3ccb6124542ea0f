namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// The saturation modulation modifier of a theme colour, by which a colour's modifiers are found.
    /// </summary>
    public interface ISaturationModulation : IValueType
    {
    }
}
