/*
 * Builds a ribbon popup listing what the user can insert: optionally a blank-slide tile, four
 * tiles per screen recording, saved slide templates read from XML files, every slide of every
 * scene, and new-slide tiles for each content layout. The gallery is rebuilt from scratch each
 * time the popup is about to open, so its contents follow the current project. Subclasses choose
 * sections by overriding the Add flags, or replace PopulateGallery entirely. Tiles report a click
 * back through NotifySlideSelected, which raises SlideSelected.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using Zaldaren;
using Zaldaren.Capture.Recording;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Xml;
using Gallery = Zaldaren.Ribbon.Items.Containers.Gallery;
using System.Collections.Generic;

namespace ElbeLia.Storyboard;

using Properties = Zaldaren.Resources.Properties;

public class SlideListPopup : RibbonPopup
{
    private RibbonPopupGallery gallery;
    private bool addlayouts = true;

    public SlideListPopup()
    {
        // The viewport is set from the virtual ViewPortSize here, so a subclass's override already
        // applies when the popup is constructed.
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        gallery = new RibbonPopupGallery();

        Items.Add(gallery);

        gallery.ViewportSize = ViewPortSize;
        ResizableGallery = gallery;
        ResizeType = Zaldaren.Ribbon.PopupResizeType.Vertical;
    }

    public RibbonPopupGallery Gallery
    {
        get { return gallery; }
    }

    public event PopupButtonSelectedEventHandler SlideSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnSlideSelected(PopupButtonSelectedEventArgs e)
    {
        // Subscribers receive a null sender; the chosen tile is available only through the event
        // arguments.
        if(SlideSelected != null)
            SlideSelected(null, e);
    }

    internal void NotifySlideSelected(SlideListGalleryBaseButton button)
    {
        OnSlideSelected(new PopupButtonSelectedEventArgs(button));
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        // Base handling runs first and then the gallery is refilled, so each opening reflects the
        // project as it is now.
        base.OnBeforePopup(e);
        PopulateGallery();
    }

    //by default a popup wouldn't show the new blank slide option    
    protected virtual bool AddNewBlankSlide
    {
        get { return false; }
    }

    //by default a popup wouldn't show the save templates slide option    
    protected virtual bool AddSavedTemplates
    {
        get { return false; }
    }

    //by default a popup shows the scene slides
    protected virtual bool AddProjectSlides
    {
        get { return true; }
    }

    /// <summary>
    /// Unlike the other section flags, this one is public and settable. It defaults to true.
    /// </summary>
    public virtual bool AddSlideLayouts
    {
        get { return addlayouts; }
        set { addlayouts = value; }
    }

    public virtual void PopulateGallery()
    {
        // Clearing first keeps repeated openings from piling up duplicate tiles.
        Gallery.Items.Clear();

        if(AddNewBlankSlide)
        {
            Gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.PopupHeadingNewSlides));
            var newButton = new BlankSlideGalleryButton(this);
            Gallery.Items.Add(newButton);
        }

        //Project is a Story item, not any of the other items in Project.Current.Scenes

        var scene = ProjectProvider.Current as Story;
        // The recordings section requires the current project to be a Story with at least one
        // recording. Otherwise it is left out, heading included.
        if(scene != null && scene.Recordings.Count > 0)
        {
            Gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.PopupHeadingScreenRecordings));
            IReadOnlyList<IRecordingBase> screenRecordings = scene.Recordings.AsReadOnly();

            for(int i = 0; i < screenRecordings.Count; i++)
            {
                // Each entry is cast to IRecording. Numbering starts at 1, so the third recording
                // yields four tiles labelled with 3, one each for the video, view, try and test
                // modes.
                var recording = (IRecording) screenRecordings[i];

                var num = i + 1;
                 
                var videoButton = new RecordingSlideGalleryButton(recording, RecordingMode.Video, this, string.Format(Properties.Resources.RecordingXColonVideo, num));
                Gallery.Items.Add(videoButton);
                
                var viewVideoButton = new RecordingSlideGalleryButton(recording, RecordingMode.View, this, string.Format(Properties.Resources.RecordingXColonView, num));
                Gallery.Items.Add(viewVideoButton);
                
                var tryVideoButton = new RecordingSlideGalleryButton(recording, RecordingMode.Try, this,string.Format(Properties.Resources.RecordingXColonTry, num));
                Gallery.Items.Add(tryVideoButton);

                var testVideoButton = new RecordingSlideGalleryButton(recording, RecordingMode.Test, this, string.Format(Properties.Resources.RecordingXColonTest, num));
                Gallery.Items.Add(testVideoButton);
            }
        }

        if(AddSavedTemplates)
        {
            LoadSavedTemplates();
        }

        if(AddProjectSlides)
        {
            // Each scene gets one heading with its name, followed by a tile for each of its
            // slides. A scene with no slides still gets its heading.
            foreach(IScene scene2 in ProjectProvider.Current.Scenes)
            {
                Gallery.Items.Add(new RibbonPopupHeading(scene2.Name));
                foreach(ISlide slide in scene2.Slides)
                {
                    var button = new SlideListGalleryButton(this, slide);
                    Gallery.Items.Add(button);
                }
            }
        }

        if(AddSlideLayouts)
        {
            PopulateGalleryWithLayouts();
        }
    }

    /// <summary>
    /// Adds a heading and tiles for each layout of every content master in the project's default
    /// theme. It then marks at most one layout tile as current: the first one whose layout equals
    /// the current slide's layout.
    /// </summary>
    public void PopulateGalleryWithLayouts()
    {
        //Add layouts
        foreach(IMasterSlide masterSlide in ProjectProvider.Current.DefaultTheme.GetMastersForRole("Content"))
        {
            var header = new RibbonPopupHeading {Text = string.Format(Properties.Resources.NewSlideFromLayoutX, masterSlide.Name)};
            Gallery.Items.Add(header);
            foreach(ILayout layout in masterSlide.GetAllLayouts())
            {
                var button = new SlideListLayoutGalleryButton(this, layout);
                Gallery.Items.Add(button);
            }
        }

        //Highlight the one we've already applied, just like PP
        IBaseLayout selectedLayout = null;
        // No layout is selected when there is no current slide or when the current slide is itself
        // a layout.
        if(ProjectProvider.CurrentSlide != null && !(ProjectProvider.CurrentSlide is IBaseLayout))
        {
            selectedLayout = ProjectProvider.CurrentSlide.Layout;
        }
        bool isAlreadyMatched = false;
        foreach(var item in Gallery.Items)
        {
            var layoutItem = item as SlideListLayoutGalleryButton;
            if(layoutItem != null)
            {
                // If the same layout appears under two masters, only its first tile is marked.
                // Every other layout tile is explicitly reset.
                if(!isAlreadyMatched && layoutItem.Layout == selectedLayout)
                {
                    layoutItem.Current = true;
                    isAlreadyMatched = true;
                }
                else
                {
                    layoutItem.Current = false;
                }
            }
        }
    }

    private void LoadSavedTemplates()
    {
        // Counts the templates added so far, so the heading goes in just before the first one and
        // is omitted when there are none.
        int i = 0;
        // Non-XML files are skipped. A file that fails to load or lacks a slide-template node
        // is skipped as well.
        foreach(string filename in Directory.GetFiles(StoryBoard.TemplatesDirectory))
        {
            if(filename.EndsWithIgnoreCase(".xml"))
            {
                var doc = new XmlDocument();
                try
                {
                    doc.Load(filename);
                    XmlNode node = doc.SelectSingleNode("slide-template");
                    if(node == null)
                        continue;
                    // The name and description come from attributes of the slide-template node and
                    // become the tile's label and tooltip hint.
                    string name = node.GetAttribute("name");
                    string description = node.GetAttribute("description");
                    var button = new TemplateSlideGalleryButton(this, name, description, filename);
                    i++;
                    if(i == 1)
                    {
                        Gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.PopupHeadingSavedSlideTemplates));
                    }
                    Gallery.Items.Add(button);
                }
                catch(XmlException)
                {
                }
                finally
                {
                    doc = null;
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The gallery is disposed after the base popup cleanup. The field is then cleared so a
        // second Dispose skips it.
        base.Dispose(disposing);
        if(disposing && gallery != null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }

    protected virtual Size ViewPortSize
    {
        // Default viewport for the full popup; FeedBackSlideListPopup overrides it with a shorter
        // one.
        get { return new Size(325, 478); }
    }
}
