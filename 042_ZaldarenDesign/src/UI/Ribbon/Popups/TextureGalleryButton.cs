/*
 * A gallery button that shows a texture thumbnail without text. When selected, it passes its file
 * name to the owning shape-fill popup and then runs the base selection handling.
 */
using Zaldaren.Design.Toolbox;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class TextureGalleryButton : RibbonGalleryButton
{
    private readonly string filename = string.Empty;
    private readonly ShapeFillRibbonPopup popup;
    private void InitializeComponent()
    {
        ShowText = false;
    }
    protected override bool SupportsLivePreview => true;
    protected override Size MeasureContent() => new Size(80, 80);
    protected override bool OnSelected(ActivateEventArgs e)
    {
        this.popup.NotifyTextureSelected(filename);
        return base.OnSelected(e);
    }
    public string Filename => filename;

    public ShapeFillRibbonPopup Popup => popup;

    public TextureGalleryButton(ShapeFillRibbonPopup popup, string fileName)
    {
        InitializeComponent();
        this.popup = popup;
        this.filename = fileName;

        Text = Texture.GetLocalizedToolTip(fileName);

        // Loads the file and clones only its top-left corner, at most 80 by 80 pixels, so the
        // button keeps its own image after the loaded bitmap is disposed. A 200 by 60 file gives
        // an 80 by 60 thumbnail, and a missing or unreadable file makes the constructor throw.
        using (Bitmap image = new Bitmap(fileName))
        {
            int width = System.Math.Min(image.Width, 80);
            int height = System.Math.Min(image.Height, 80);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Bitmap.Clone(Rectangle, PixelFormat)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
            Rectangle r = new Rectangle(0, 0, width, height);
            Image = image.Clone(r, image.PixelFormat);
#pragma warning restore CA1416
        }
    }
    public override SuperToolTip ToolTip
    {
        // Builds a tooltip from Text on the first read and stores it, so later reads return the
        // same instance.
        get
        {
            SuperToolTip toolTip = base.ToolTip;
            if (toolTip is null)
            {
                toolTip = new SuperToolTip(Text);
                base.ToolTip = toolTip;
            }
            return toolTip;
        }
        set => base.ToolTip = value;
    }
}
