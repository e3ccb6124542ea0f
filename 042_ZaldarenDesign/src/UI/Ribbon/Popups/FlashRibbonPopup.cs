using System.ComponentModel;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Represents a ribbon popup used to insert Flash content into the editor.
/// </summary>
[ToolboxItem(false)]
public sealed class FlashRibbonPopup : RibbonPopup
{
    /// <summary>
    /// Initializes component values.
    /// </summary>
    private void InitializeComponent()
    {
        Menu = new RibbonMenu();
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSwfFromFile"), string.Empty, false));
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSwfFromClip"), string.Empty, false));
        Items.Add(Menu);
    }

    /// <summary>
    /// Gets the ribbon menu associated with the popup, which may provide additional options or commands related to
    /// Flash content items.
    /// </summary>
    public RibbonMenu Menu { get; private set; }

    /// <summary>
    /// Runs on every opening, but the population step currently leaves the menu untouched.
    /// </summary>
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    /// <summary>
    /// Called before the popup opens; currently adds nothing to the menu.
    /// </summary>
    public void PopulateMenu()
    {
    }

    /// <summary>
    /// Instantiates a new instance of the <see cref="FlashRibbonPopup"/> class.
    /// </summary>
    public FlashRibbonPopup() => InitializeComponent();

    /// <summary>
    /// Releases the resources used by the ribbon popup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Disposes the menu after the base popup and nulls the field, so a repeated dispose does
        // not touch it again.
        base.Dispose(disposing);
        if (disposing && Menu is not null)
        {
            Menu.Dispose();
            Menu = null;
        }
    }
}
