using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a popup control for selecting font case formatting options in a ribbon interface.
/// </summary>
/// <remarks>The FontCaseRibbonPopup provides a set of predefined font case options—such as Sentence case,
/// lowercase, uppercase, Capitalize, Toggle, and All caps—for use in text formatting scenarios within a ribbon-style
/// application.</remarks>
public sealed class FontCaseRibbonPopup : RibbonPopup
{
    /// <summary>
    /// Initializes component values.
    /// </summary>
    private void InitializeComponent()
    {
        Menu = new RibbonMenu();
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("FontCaseSentence"), string.Empty, false));
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("FontCaseLower"), string.Empty, false));
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("FontCaseUpper"), string.Empty, false));
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("FontCaseCapitalize"), string.Empty, false));
        Menu.Items.Add(new RibbonMenuItem(Command.GetCommand("FontCaseToggle"), string.Empty, false));
        var item = new RibbonMenuItem(Command.GetCommand("FontCaseAllCaps"), string.Empty, false)
        {
            GroupName = Resources.Effects
        };
        Menu.Items.Add(item);
        Items.Add(Menu);
    }

    /// <summary>
    /// Gets the ribbon menu associated with the popup, which may provide additional options or commands related to
    /// font case items.
    /// </summary>
    public RibbonMenu Menu { get; private set; }

    /// <summary>
    /// Instantiates a new instance of the <see cref="FontCaseRibbonPopup"/> class.
    /// </summary>
    public FontCaseRibbonPopup() => InitializeComponent();

    /// <summary>
    /// Releases the resources used by the popup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // After the base dispose, the menu is disposed once and the field is cleared, so later
        // calls find null and skip it.
        base.Dispose(disposing);
        if (disposing && Menu is not null)
        {
            Menu.Dispose();
            Menu = null;
        }
    }
}
