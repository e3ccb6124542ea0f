/*
 * An export options dialog model: it shows with a parent window, project file, caption flag and
 * warning, then exposes the chosen file name.
 */
using System.Windows.Forms;

namespace Zaldaren.Globalization.Internal
{
    internal interface IExportOptionsViewModel
    {
        string FileName { get; }
        bool ShowDialog(IWin32Window parent, string projectFileName, bool projectContainsCaptions, string warningMessage);
    }
}
