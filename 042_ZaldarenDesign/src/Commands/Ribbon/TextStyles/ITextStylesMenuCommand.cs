/*
 * Ribbon text-style menu command, refreshed from a text style and a flag for whether the selection
 * is consistent.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    internal interface ITextStylesMenuCommand : ICommand
    {
        void Update(ITextStyle textStyle, bool consistentSelection);
    }
}
