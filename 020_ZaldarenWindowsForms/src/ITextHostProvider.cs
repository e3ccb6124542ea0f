using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for getting a text host.
    /// </summary>
    public interface ITextHostProvider
    {
        /// <summary>
        /// Gets the text host associated with a text control.
        /// </summary>
        /// <param name="textControl">Text control needing a corresponding text host.</param>
        /// <returns>Text host affiliated with the text control. Null if one is not available.</returns>
        ITextHost GetTextHost(ITextControl textControl);
    }
}
