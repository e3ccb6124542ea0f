/*
 * Font styles an editor may support, queried through IRtfEditorOld.SupportsFontStyle; implicitly
 * numbered 0 to 9 by order.
 */
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms.Spelling
{
    public enum EditorFontStyle
    {
        Bold,
        Italic,
        Underline,
        Strikethrough,
        Subscript,
        Superscript,
        Highlight,
        TextShadow,
        AllCaps,
        InitialCaps
    }
}
