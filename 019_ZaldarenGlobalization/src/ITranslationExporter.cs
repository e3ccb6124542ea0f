/*
 * An export entry point taking a parent window, the project file name, and flags for captions and
 * 360-degree images.
 */
using System.Windows.Forms;

namespace Zaldaren.Globalization
{
    public interface ITranslationExporter
    {
        void Export(
            IWin32Window parentWindow, 
            string projectFileName, 
            bool projectContainsCaptions, 
            bool projectContainsThreeSixtyDegreeImage);
    }
}
