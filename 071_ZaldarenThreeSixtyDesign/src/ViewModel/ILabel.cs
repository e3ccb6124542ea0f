using System.Windows;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public interface ILabel
    {
        /// <summary>
        /// Determines whether element or text will be visible or hidden.
        /// </summary>
        Visibility Visibility { get; }

        /// <summary>
        /// Sets plain text that can be copied, it doesn't contain any formatting.
        /// </summary>
        string Text { get; }
    }
}
