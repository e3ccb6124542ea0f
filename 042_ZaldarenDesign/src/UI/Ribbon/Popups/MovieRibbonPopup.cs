/*
 * Builds a context popup that holds one menu with three movie-insertion commands, each looked up
 * by name, and disposes that menu along with the popup.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class MovieRibbonPopup : RibbonContextPopup
{
    private RibbonMenu menu;

    #region Constructors

    public MovieRibbonPopup()
    {
        this.InitializeComponent();
    }

    #endregion

    #region Public Properties

    public RibbonMenu Menu => this.menu;

    #endregion

    #region Overrides

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Only an explicit dispose releases the menu, and clearing the field makes a second call
        // do nothing.
        if (!disposing)
            return;
        if (this.menu == null)
            return;
        this.menu.Dispose();
        this.menu = null;
    }

    #endregion

    #region Methods

    private void InitializeComponent()
    {
        this.menu = new RibbonMenu();
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonMovieFromFile"), "", false));
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonMovieFromSite"), "", false));
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonMovieFromMediaLibrary"), "", false));
        this.Items.Add(this.menu);
    }

    #endregion
}
