/*
 * Starts find sessions, and ReplaceAll replaces a pattern under RichTextBoxFinds options and
 * returns an int.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.FindReplace
{
    public interface IFindReplaceTextProvider
    {
        IFindReplaceTextOperation Begin();

        int ReplaceAll(string pattern, string replacement, RichTextBoxFinds options);
    }
}
