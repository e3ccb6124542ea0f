/*
 * Ribbon button for inserting video. It builds on the movie-from-file command and adds a popup
 * that is created on the first read of Popup. Its state refreshes on view, project and slide
 * changes. It disposes the popup it created when disposed with disposing true.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMovieCommand : RibbonMovieFromFileCommand, IRibbonPopupCommand, ICommand
{
    private RibbonContextPopup popup;

    private RibbonMovieCommand()
    {
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.Insert_VideoCommand);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        base.QuickAccessKey = "V";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.VideoNewLine;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.InsertMovieToolTip;

    /// <summary>
    /// Creates the popup on first access and caches it, so Dispose releases only a popup that was
    /// actually created.
    /// </summary>
    public IRibbonPopup Popup => popup ?? (popup = new MovieRibbonPopup());

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
