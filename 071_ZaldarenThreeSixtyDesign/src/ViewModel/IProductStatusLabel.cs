namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public interface IProductStatusLabel
    {
        /// <summary>
        /// Sets plain text that can be copied, it doesn't contain any formatting.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Determines whether element will render error colored layout.
        /// </summary>
        bool IsError { get; }

        /// <summary>
        /// Indicates whether automatic updates are paused.
        /// </summary>
        bool AreUpdatesPaused { get; }
    }
}
