using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands.Ribbon;

// ReSharper disable CheckNamespace

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Represents a context-sensitive ribbon popup menu for AI-generated 3D objects.
/// </summary>
public sealed class ThreeDObjectRibbonPopup : RibbonContextPopup
{
    /// <summary>
    /// Assigned in InitializeComponent, which the constructor calls, and reset to null in Dispose.
    /// </summary>
    private RibbonMenu menu = null!;

    /// <summary>
    /// Gets the underlying <see cref="RibbonMenu"/> instance that owns the optional controls for 3D objects.
    /// </summary>
    public RibbonMenu Menu => this.menu;
    
    /// <summary>
    /// Initialises a new instance of <see cref="ThreeDObjectRibbonPopup"/>.
    /// </summary>
    public ThreeDObjectRibbonPopup() => this.InitializeComponent();
    
    /// <summary>
    /// Initializes the contents, commands and layout for the 3D object ribbon popup.
    /// </summary>
    private void InitializeComponent()
    {
        this.menu = new RibbonMenu();
        
        // Items #1
        this.menu.Items.Add(new RibbonMenuItem(Design.Commands.Command.GetCommand("RibbonAiThreeDObject"), string.Empty, false));

        // Layout
        this.Items.Add(this.menu);
    }
    
    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        
        // The null check makes a second Dispose call skip the menu, since the menu is cleared
        // below.
        if (!disposing || this.menu == null!) return;
        
        this.menu.Dispose();
        this.menu = null!;
    }
}
