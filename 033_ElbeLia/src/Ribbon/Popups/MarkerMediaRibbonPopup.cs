/*
 * Builds a popup with one menu of marker media commands: picture from file, picture from AI, movie
 * from file, movie from site, and clear media.
 */
using Zaldaren.Attributes;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using ElbeLia.Commands;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups;

public sealed class MarkerMediaRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    private void InitializeComponent()
    {
        this.menu = new RibbonMenu();
        {
            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerPictureFromFileCommand>(), "Picture", false));
            if (Features.AiAssistantSubscription.IsAvailable())
            {
                this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerPictureFromAiCommand>(), "Picture", false));
            }
            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerMovieFromFileCommand>(), "Movie", false));
            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerMovieFromSiteCommand>(), "Movie", false));

            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerClearMediaCommand>(), "Clear", false));

        }
        this.Items.Add(this.menu);

    }

    public RibbonMenu Menu
    {
        get
        {
            return this.menu;
        }
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        this.PopulateMenu();
    }

    public void PopulateMenu()
    {
    }

    public MarkerMediaRibbonPopup()
    {
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Base disposal runs first; the menu is then disposed and nulled, so a repeated call skips
        // it.
        if (disposing && this.menu != null)
        {
            this.menu.Dispose();
            this.menu = null;
        }
    }
}
