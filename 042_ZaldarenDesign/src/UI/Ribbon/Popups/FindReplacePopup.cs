using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Represents a specialized popup control that provides both find and replace functionality for text.
/// </summary>
public sealed class FindReplacePopup : RibbonPopup
{
    /// <summary>
    /// Gets the ribbon menu associated with the popup, which may provide additional options or commands related to
    /// find and replace operations.
    /// </summary>
    public RibbonMenu Menu { get; private set; }

    /// <summary>
    /// Instantiates a new instance of the <see cref="FindReplacePopup"/> class.
    /// </summary>
    public FindReplacePopup() => InitializeComponent();

    /// <summary>
    /// Initializes component values.
    /// </summary>
    private void InitializeComponent()
    {
        Menu = new RibbonMenu();
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonFindText"), string.Empty, false));
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonFontReplaceCommand"), string.Empty, false));
        Items.Add(Menu);
    }

    /// <summary>
    /// Releases the resources used by the popup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The menu is disposed after the base popup. Clearing the field afterwards makes a second
        // dispose call skip it.
        base.Dispose(disposing);
        if (disposing && Menu is not null)
        {
            Menu.Dispose();
            Menu = null;
        }
    }
}
