/*
 * A popup holding a resizable gallery of layouts from the current project's default theme, grouped
 * under headings, with an optional reset-slide menu below it. Before each opening, the gallery is
 * rebuilt only when it is empty or the theme version, role or project has changed. The button for
 * the current slide's layout is then marked as current. Buttons report selections through
 * NotifyLayoutSelected, which raises LayoutSelected. The popup follows the project's Disposing
 * event so that the gallery is emptied when the project goes away.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon;
using System.Drawing;

using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Ribbon;

using ML = Zaldaren.Timeline.Model;
using R = Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class LayoutRibbonPopup : RibbonPopup
{
    /// <summary>
    /// These fields record what the gallery was last built for; PopulateGallery compares them to
    /// decide whether to rebuild.
    /// </summary>
    private Guid projguid = Guid.Empty;
    private int themeversion = -1;
    private string role = string.Empty;
    private RibbonPopupGallery gallery;
    private IProject project;

    protected virtual bool CanPopulate => ProjectProvider.CurrentSlideBase != null;

    /// <summary>
    /// Sub-slides use layouts for the "Feedback" role, all other slides those for "Content".
    /// </summary>
    protected virtual string CurrentRole => ProjectProvider.CurrentSlideBase is ISubSlide ? "Feedback" : "Content";

    /// <summary>
    /// Read from InitializeComponent during construction, so an override runs before the subclass
    /// constructor body and must not rely on subclass fields.
    /// </summary>
    protected virtual bool HasResetButton => true;

    private void InitializeComponent()
    {
        this.gallery = new RibbonPopupGallery();
        this.Items.Add(this.gallery);
        this.gallery.ViewportSize = new Size(325, 478);
        this.ResizableGallery = this.gallery;
        this.ResizeType = PopupResizeType.BothDirections;

        if (!this.HasResetButton)
        {
            return;
        }

        RibbonMenu menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonResetSlide"), "", false));
        this.Items.Add(menu);
    }

    public RibbonPopupGallery Gallery => this.gallery;

    public event LayoutEventHandler LayoutSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnLayoutSelected(LayoutEventArgs e)
    {
        if (this.LayoutSelected != null)
        {
            // The event is raised with a null sender.
            this.LayoutSelected(null, e);
        }
    }

    internal void NotifyLayoutSelected(ILayout layout)
    {
        this.OnLayoutSelected(new LayoutEventArgs(layout));
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        // The base handling runs first; the gallery is then refreshed for the slide that is
        // current at opening time.
        base.OnBeforePopup(e);
        this.PopulateGallery();
    }

    private IProject Project
    {
        get => this.project;
        set
        {
            // Moves the Disposing subscription from the old project to the new one; assigning the
            // same instance does nothing, so the handler is never attached twice.
            if (this.project != value)
            {
                if (this.project != null)
                {
                    this.project.Disposing -= this.project_Disposing;
                }
                this.project = value;
                if (this.project != null)
                {
                    this.project.Disposing += this.project_Disposing;
                }
            }
        }
    }

    private void project_Disposing(object sender, EventArgs e)
    {
        if (this.project != null)
        {
            this.project.Disposing -= this.project_Disposing;
            this.project = null;
        }

        // Items are disposed from last to first and the gallery is emptied, so the next
        // PopulateGallery rebuilds it.
        for (int i = this.gallery.Items.Count - 1; i >= 0; i--)
        {
            this.gallery.Items[i].Dispose();
        }

        this.gallery.Items.Clear();
    }

    public void PopulateGallery()
    {
        // With no current slide, the gallery and current markers are left as they are.
        if (!CanPopulate)
        {
            return;
        }

        var theme = ProjectProvider.Current.DefaultTheme;
        // The gallery is rebuilt when it is empty, when the default theme's version differs, when
        // the role differs, or when the project's Guid differs.
        if (this.gallery.Items.Count == 0 || theme.Version != this.themeversion || role != this.CurrentRole || ProjectProvider.Current.Guid != this.projguid)
        {
            for (int i = this.gallery.Items.Count - 1; i >= 0; i--)
            {
                this.gallery.Items[i].Dispose();
            }
            this.gallery.Items.Clear();
            var roleBasedLayoutSource = new RoleBasedLayoutSource(theme, CurrentRole);
            // Each entry adds a heading named after its first element, followed by one button for
            // each layout in its second element.
            foreach (var tuple in roleBasedLayoutSource)
            {
                var header = new RibbonPopupHeading()
                {
                    Text = tuple.Item1.Name
                };

                this.gallery.Items.Add(header);

                foreach (var layout in tuple.Item2)
                {
                    var button = new LayoutGalleryButton(this, layout);
                    this.gallery.Items.Add(button);
                }
            }
            this.themeversion = theme.Version;
            this.role = CurrentRole;
            this.projguid = ProjectProvider.Current.Guid;
            // Assigned through the property so the Disposing handler moves to this project.
            this.Project = ProjectProvider.Current;
        }

        // Determine the current layout
        var layoutToMatch = ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase is IBaseLayout ? null : ProjectProvider.CurrentSlideBase.Layout;
        // Only the first button whose layout equals the current slide's layout is marked current,
        // and every other button is cleared. When the slide is itself a base layout, or there is
        // none, null is matched.
        bool foundMatch = false;
        foreach (var i in this.gallery.Items)
        {
            if (i is LayoutGalleryButton gb)
            {
                if (!foundMatch && gb.Layout == layoutToMatch)
                {
                    gb.Current = true;
                    foundMatch = true;
                    continue;
                }
                gb.Current = false;
            }
        }
    }

    public LayoutRibbonPopup()
    {
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        // The base is disposed first; then the project subscription is released and the gallery is
        // disposed.
        base.Dispose(disposing);
        if (disposing)
        {
            this.Project = null;
            if (this.gallery != null)
            {
                this.gallery.Dispose();
                this.gallery = null;
            }
        }
    }
}
