/*
 * Ties a command type name to its ribbon tab, its command and its hosting control.
 */
using Zaldaren.Ribbon.Controls;
using Zaldaren.Windows.Forms;

namespace ElbeLia.AI.Chat.Tools;

internal record Highlightable(string Name,
                              RibbonTab Tab,
                              ICommand Command,
                              IAddInWindowControl Control)
{
}
