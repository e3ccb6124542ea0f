namespace Zaldaren.Drawing.Text
{
    /// <summary>
    /// Read-only, so scaling cannot be switched through this interface.
    /// </summary>
    public interface IAutoScaleFont
    {
        /// <summary>
        /// Determines whether the font will automatically scale when you create it
        /// </summary>
        bool AutoScale { get; }
    }
}
