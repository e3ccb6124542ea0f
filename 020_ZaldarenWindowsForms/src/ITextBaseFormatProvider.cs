using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for text base formatting.
    /// </summary>
    internal interface ITextBaseFormatProvider
    {
        /// <summary>
        /// Font style of the text format.
        /// </summary>
        /// <value>The text format.</value>
        ITextBaseFormat TextBaseFormat { get; }
    }
}
