namespace Zaldaren.Design.Drawing
{
    /// <summary>
    /// The opacity step of a theme colour; its Value is the opacity in thousandths of a percent.
    /// </summary>
    public interface IAlpha : IValueType
    {
    }
}
