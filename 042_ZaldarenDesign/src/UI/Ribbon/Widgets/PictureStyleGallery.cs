/*
 * Ribbon gallery of picture styles, with one button for each style in a single lazily loaded
 * PictureStyles set that all instances share. The viewport stays at 171 pixels wide until the
 * ribbon offers enough extra space to show the full 619-pixel width. Buttons call
 * NotifyPictureStyleSelected, which raises PictureStyleSelected with the chosen style.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Properties;

using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class PictureStyleGallery : RibbonGallery
{
    const int Width = 619;

    public override void Shrink()
    {
        base.Shrink();

        ViewportSize = new Size(171, 56);
    }

    public override bool Expand(int extraSpace)
    {
        // Expansion is all or nothing: it needs at least 448 extra pixels (619 - 171); with less,
        // the gallery stays at its shrunk width and reports false.
        if (extraSpace >= (Width - 171))
        {
            ViewportSize = new Size(Width, 56);
            return true;
        }
        return false;
    }

    private void InitializeComponent()
    {
        Stretch = true;

        // A width of 171 pixels can display exactly the first 3 items.
        ViewportSize = new Size(171, 56);

        LoadPictureStyles();
    }

    /// <summary>
    /// Static, so every gallery instance uses the same styles, loaded once on first access.
    /// </summary>
    static PictureStyles picturestyles;

    public static PictureStyles PictureStyles
    {
        get
        {
            if(picturestyles == null)
            {
                picturestyles = PictureStyles.Load();
            }

            return picturestyles;
        }
    }

    private void LoadPictureStyles()
    {
        Items.Clear();

        if (Items.Count == 0)
        {
            using (new WaitCursor())
            {
                // Buttons are created in the order PictureStyles.Styles lists them, under a wait
                // cursor while loading runs.
                foreach (IPictureStyle pictureStyle in PictureStyles.Styles)
                {
                    Items.Add(new PictureStyleGalleryButton(this, pictureStyle));
                }
            }
        }
    }

    public event PictureStyleSelectedEventHandler PictureStyleSelected;
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    void OnPictureStyleSelected(PictureStyleSelectedEventArgs e)
    {
        if (PictureStyleSelected != null)
        {
            PictureStyleSelected(null, e);
        }
    }

    public void NotifyPictureStyleSelected(IPictureStyle pictureStyle)
    {
        OnPictureStyleSelected(new PictureStyleSelectedEventArgs(pictureStyle));                
    }

    public PictureStyleGallery()
    {
        InitializeComponent();
    }
}
