/*
 * Builds a fixed menu of twelve command items for aligning, distributing and grid display, each
 * paired with one of five label strings, and releases that menu on disposal.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
///     Represents the popup for the alignment buttons.
/// </summary>
[ToolboxItem(false)]
public sealed class AlignRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    /// <summary>
    ///     Constructor.
    /// </summary>
    public AlignRibbonPopup()
    {
        InitializeComponent();
    }

    /// <summary>
    ///     Gets the <see cref="RibbonMenu" /> containing the commands <see cref="RibbonMenuItem" /> in the popup.
    /// </summary>
    public RibbonMenu Menu => menu;

    #region Old Code

    private void InitializeComponent()
    {
        menu = new();
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignLeft"),
                                          "Horizontal",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignCenter"),
                                          "Horizontal",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignRight"),
                                          "Horizontal",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignTop"),
                                          "Vertical",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignMiddle"),
                                          "Vertical",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignBottom"),
                                          "Vertical",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("DistributeHorizontally"),
                                          "Distribute",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("DistributeVertically"),
                                          "Distribute",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignToSlide"),
                                          "Align",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("AlignSelectedObjects"),
                                          "Align",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("ViewGridlines"),
                                          "View",
                                          false));
        menu.Items.Add(
                       new RibbonMenuItem(
                                          Command.GetCommand("GridSettings"),
                                          "View",
                                          false));

        Items.Add(menu);
    }

    /// <summary>
    ///     Releases resources.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing)
        {
            return;
        }

        // Nulling the field lets a repeated Dispose skip the menu, and Menu returns null
        // afterwards.
        if (menu != null)
        {
            menu.Dispose();
            menu = null;
        }
    }

    #endregion
}
