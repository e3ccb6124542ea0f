/*
 * Shows one shadow preset as a picture-only ribbon gallery button. The preset's image index picks
 * a 48-pixel tile from a stock sprite sheet; the tile is drawn in grayscale with a white wash when
 * disabled. Selecting the button reports the preset to the owning popup, which also supplies the
 * appearance for live preview. The tooltip is built from the preset's description on first read.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ShadowGalleryButton : RibbonGalleryButton, ILivePreviewAppearanceProvider
{
    /// <summary>
    /// Starts at -1 and is always replaced in the constructor by the preset's sprite-sheet index.
    /// </summary>
    private readonly int imageindex = -1;
    private readonly ShadowRibbonPopup popup;
    private readonly ShadowPreset preset = ShadowPreset.None;

    public ShadowGalleryButton(ShadowRibbonPopup popup, ShadowPreset preset)
    {
        InitializeComponent();

        this.popup = popup;
        this.preset = preset;
        var shadowPreset = ShadowPresetAttribute.GetShadowPreset(preset);
        imageindex = shadowPreset.ImageIndex;
    }

    private void InitializeComponent()
    {
        ShowText = false;
    }

    protected override bool SupportsLivePreview => true;

    protected override Size MeasureContent()
    {
        return new Size(48, 48);
    }

    protected override System.Drawing.Size MeasureCore(RenderingContext context)
    {
        // Shrinks the 56-pixel cell by the padding, so padding of 4 on every side gives 48 by 48.
        var preferredSize = 56;
        return new Size(preferredSize - Padding.Horizontal, preferredSize - Padding.Vertical);
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        var contentBounds = ContentBounds;

        using var image = StockResources.GetImage(StockImages.QuickStyles);
        {
            var imageSize = 48;
            var height = 48;
            var xpos = 0L;
            // The sheet holds six tiles per row, so index 8 gives row 1, column 2, and a source
            // tile at (96, 48).
            var ypos = Math.DivRem(imageindex, 6, out xpos);

            xpos = xpos * imageSize;
            ypos = ypos * imageSize;

            if (Enabled)
            {
                context.Graphics.DrawImage(image, contentBounds, new Rectangle((int)xpos, (int)ypos, imageSize, height), GraphicsUnit.Pixel);
            }
            else
            {
                // The disabled look is a grayscale copy plus a semi-transparent white fill over
                // the same bounds.
                using var grayImage = ImagingHelper.CreateGrayScale(image as Bitmap);
                context.Graphics.DrawImage(grayImage, contentBounds, new Rectangle((int)xpos, (int)ypos, imageSize, height), GraphicsUnit.Pixel);

                using var overlayBrush = new SolidBrush(Color.FromArgb(126,Color.White));
                context.Graphics.FillRectangle(overlayBrush, contentBounds);
            }
        }
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // The popup hears of the preset before the base selection handling runs.
        popup.NotifyShadowSelected(preset);
        return base.OnSelected(e);
    }

    public ShadowPreset Preset => preset;

    public ShadowRibbonPopup Popup => popup;

    public override SuperToolTip? ToolTip
    {
        get
        {
            var tt = base.ToolTip;
            // Built only once and then stored in the base, so a tooltip set from outside is kept.
            if (tt == null)
            {
                var shadowPreset = ShadowPresetAttribute.GetShadowPreset(preset);
                tt = new SuperToolTip(ShadowPresetInfo.GetDescription(preset)) { };
                base.ToolTip = tt;
            }

            return tt;
        }
        set
        {
            base.ToolTip = value;
        }
    }
    
    public IAppearance? GetAppearance(IShape shape)
    {
        return popup.GetAppearance(shape);
    }
}
