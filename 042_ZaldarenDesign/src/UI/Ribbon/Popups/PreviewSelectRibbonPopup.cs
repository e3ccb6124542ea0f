/*
 * Fills a resizable gallery popup with every slide of the current project, grouped under one
 * heading per scene, and marks the slide that the preview view is showing. The gallery is rebuilt
 * each time the popup opens, but only if it is empty or the project's state GUID has changed.
 * After that check, the current-slide marking is refreshed on every opening. The virtual hooks let
 * subclasses change which scenes and slides appear and which button each slide gets.
 */
using System;
using System.ComponentModel;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class PreviewSelectRibbonPopup : RibbonPopup
{
    private RibbonPopupGallery gallery;
    /// <summary>
    /// Holds the project state GUID from the last build. Starting at Guid.Empty means the first
    /// build is decided by the empty gallery.
    /// </summary>
    private Guid stateguid = Guid.Empty;

    public PreviewSelectRibbonPopup()
    {
        InitializeComponent();
    }

    public RibbonPopupGallery Gallery => gallery;

    protected static IPreviewView PreviewView => BaseCommand.PreviewView;

    protected static IProject Project => ProjectProvider.Current;

    public event PreviewSlideSelectedEventHandler PreviewSlideSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnPreviewSlideSelected(PreviewSlideSelectedEventArgs e)
    {
        var handler = PreviewSlideSelected;
        // Handlers get null as the sender and must use the event args.
        handler?.Invoke(null, e);
    }

    internal void NotifyPreviewSlideSelected(ISlide slide)
    {
        OnPreviewSlideSelected(new PreviewSlideSelectedEventArgs(slide));
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateGallery();
    }

    private void InitializeComponent()
    {
        gallery = new RibbonPopupGallery();
        Items.Add(gallery);
        gallery.ViewportSize = new System.Drawing.Size(280, 325);
        ResizableGallery = gallery;
        ResizeType = Zaldaren.Ribbon.PopupResizeType.Horizontal;
    }

    /// <summary>
    /// The default button is given this popup and the slide, so it can report back and be found
    /// again when the current slide is marked.
    /// </summary>
    protected virtual Zaldaren.Windows.Forms.Ribbon.RibbonGalleryButton CreateGalleryButton(ISlide slide)
    {
        return new PreviewSlideGalleryButton(this, slide);
    }

    protected virtual IScene[] GetScenes()
    {
        return Project.Scenes.ToArray();
    }

    protected virtual ISlide[] GetSlides(IScene scene)
    {
        // The null check runs before any slide is read, so a null scene throws instead of adding
        // items.
        if (scene == null)
        {
            throw new ArgumentNullException(nameof(scene));
        }

        return scene.Slides.ToArray();
    }

    public void PopulateGallery()
    {
        // The gallery is rebuilt when it has no items or the project state has moved on. Otherwise
        // the existing buttons are reused.
        if (gallery.Items.Count == 0 || stateguid != Project.StateGuid)
        {
            gallery.Items.Clear();

            using (new WaitCursor())
            {
                foreach (var scene in GetScenes())
                {
                    // Each scene adds a heading followed directly by its slides' buttons, so the
                    // item order matches the project's scene order.
                    gallery.Items.Add(new RibbonPopupHeading(scene.Name));
                    foreach (var slide in GetSlides(scene))
                    {
                        gallery.Items.Add(CreateGalleryButton(slide));
                    }
                }
            }

            //Cache the project state so the gallery is rebuilt only when it changes...
            stateguid = Project.StateGuid;
        }

        //Select the current slide...
        var current = PreviewView.CurrentSlide;
        // The flag ensures that only the first button whose slide equals the current slide is
        // marked. For example, if the same slide appears twice, only its first button gets Current
        // = true and every other button is cleared.
        var done = false;
        foreach (var item in gallery.Items)
        {
            var button = item as PreviewSlideGalleryButton;
            if (button != null)
            {
                if (!done && button.Slide == current)
                {
                    button.Current = true;
                    done = true;
                }
                else
                {
                    button.Current = false;
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (gallery != null)
            {
                gallery.Dispose();
                gallery = null;
            }
        }
    }
}

public sealed class PreviewSlideSelectedEventArgs : EventArgs
{
    public PreviewSlideSelectedEventArgs(ISlide slide)
    {
        this.Slide = slide;
    }

    public ISlide Slide { get; }
}
