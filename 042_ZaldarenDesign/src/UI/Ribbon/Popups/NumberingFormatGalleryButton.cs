/*
 * Shows one numbering format as a 76-by-76 gallery tile with live preview. On selection, it
 * reports its format to the owning popup before the base selection handling runs. The preview
 * takes its colour, starting number and direction from FormatterContext, using 1 and left-to-right
 * when those values are unset.
 */
using Zaldaren.Text;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class NumberingFormatGalleryButton : RibbonGalleryButton
{
    /// <summary>
    /// The constructor always replaces this bullet default, because field initializers run before
    /// the constructor body.
    /// </summary>
    private readonly NumberingFormat numberingformat = new(Numbering.Bullet, NumberingStyle.None, bulletChar: '•');
    private readonly NumberingRibbonPopup popup;

    public NumberingFormatGalleryButton(NumberingRibbonPopup popup, NumberingFormat numberingFormat)
    {
        this.popup = popup;
        this.numberingformat = numberingFormat;

        this.InitializeComponent();
    }

    #region Protected Properties

    protected override bool SupportsLivePreview => true;

    #endregion

    #region Public Properties

    public NumberingFormat NumberingFormat => this.numberingformat;

    public NumberingRibbonPopup Popup => this.popup;

    #endregion

    #region Overrides

    protected override Size MeasureContent()
    {
        return new Size(76, 76);
    }

    public bool RightToLeftDirection { get; set; }

    protected override void DrawForeground(RenderingContext context)
    {
        // The white fill clears the tile so the numbering sample is drawn on a fixed background.
        context.Graphics.FillRectangle(Brushes.White, this.ContentBounds);

        NumberingRenderer.Draw(context.Graphics, this.NumberingFormat, FormatterContext.NumberingColor, this.ContentBounds,
            FormatterContext.NumberingStart ?? 1, FormatterContext.RightToLeft ?? false);
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        popup.NotifyNumberingFormatSelected(this.numberingformat);
        return base.OnSelected(e);
    }

    #endregion

    #region Methods

    private void InitializeComponent()
    {
        this.LabelAlignment = Alignment.Near;
    }

    #endregion
}
