/*
 * Hosts the pictogram gallery on the ribbon. The gallery is created lazily and linked back to this
 * command. The command itself has no text and no action. It is enabled only when a project and a
 * current slide exist, and it refreshes when either of them changes.
 */
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictogramsCommand : BaseCommand, IRibbonWidgetCommand
{
    private PictogramGallery gallery;

    internal RibbonPictogramsCommand()
    {
        // These two events are all that can change the enabled test in OnUpdate.
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "SH";
    }

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Choices are handled by the gallery, so executing the command itself does nothing.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }
    
    protected override void OnUpdate()
    {
        Visible = true;
        // Both a project and a current slide are required.
        Enabled = HasProject && ProjectProvider.CurrentSlide != null;
    }

    #region IRibbonWidgetCommand Members
    
    /// <summary>
    /// The gallery gets Command set to this command so it can reach back to it; it is built only on
    /// first access.
    /// </summary>
    public PictogramGallery Gallery => gallery ??= new PictogramGallery { Command = this };
    
    public Zaldaren.Ribbon.Items.WidgetBase Widget => Gallery;
    
    #endregion

    #region IDisposable Members
        
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && gallery != null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }

    #endregion
}
