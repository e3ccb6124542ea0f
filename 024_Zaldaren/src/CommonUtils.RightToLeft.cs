using System.Linq;
using System.Windows.Forms;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// Whether a right-to-left input language (Arabic, Hebrew ...) is installed on this machine, so
    /// the text direction commands are offered.
    /// </summary>
    public static bool IsRightToLeftInstalled =>
        InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().Any(language => language.Culture.TextInfo.IsRightToLeft);
}
