namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// The tint step of a theme colour; its Value is the tint in thousandths of a percent.
    /// </summary>
    public interface ITint : IValueType
    {
    }
}
