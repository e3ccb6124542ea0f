/*
 * Record pairing a command's name and location path with its tab, chunk, command and widget, as
 * collected.
 */
using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

internal record Highlightable(
    string Name,
    string LocationPath,
    RibbonTab? Tab,
    RibbonChunk? Chunk,
    ICommand Command,
    WidgetBase? Widget);
