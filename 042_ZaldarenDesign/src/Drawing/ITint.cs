namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// The tint modifier of a theme colour, by which a colour's modifiers are found.
    /// </summary>
    public interface ITint : IValueType
    {
    }
}
