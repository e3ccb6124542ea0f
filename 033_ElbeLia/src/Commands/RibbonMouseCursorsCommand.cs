/*
 * Hosts the mouse-cursor gallery widget on the ribbon. The gallery is created on first access to
 * Gallery or Widget and linked back to this command. Each update, raised by selection or project
 * changes, enables the command when a project and slide exist and asks the gallery to refresh its
 * selection. The command disposes the gallery along with itself.
 */
namespace ElbeLia.Commands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Items;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

/// <summary>
/// Ribbon command to select a mouse cursor type
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseCursorsCommand : BaseCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Null until Gallery is first read, and set back to null on Dispose.
    /// </summary>
    private MouseCursorGallery gallery;

    private RibbonMouseCursorsCommand()
    {
        this.Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
        this.QuickAccessKey = "MC";
    }

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Nothing runs here; this command only supplies the gallery widget.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        // Reading Gallery creates the widget if needed, so an update always has a gallery whose
        // selection can be refreshed.
        this.Gallery.UpdateSelection();
    }

    private MouseCursorGallery CreateGalleryInstance()
    {
        return new MouseCursorGallery();
    }

    public MouseCursorGallery Gallery
    {
        get
        {
            if (this.gallery == null)
            {
                this.gallery = this.CreateGalleryInstance();
                // Linking the gallery to this command before it is returned means any caller
                // receives a gallery already bound to it.
                this.gallery.Command = this;
            }

            return this.gallery;
        }
    }

    public WidgetBase Widget => this.Gallery;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Clearing the field after disposal means a later read of Gallery builds a fresh instance
        // instead of returning the disposed one.
        if (disposing && this.gallery is not null)
        {
            this.gallery.Dispose();
            this.gallery = null;
        }
    }
}
