/*
 * Provides the shared tile behaviour for slide-list gallery entries: a fixed tile size,
 * top-aligned wrapping labels, a framed image area, and forwarding of selection to the owning
 * popup. Subclasses decide what a tile yields through CreateSlide and CreateScene. Every
 * constructor chains through the text constructor, so the label is always left-aligned.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Storyboard;

using Properties = Zaldaren.Resources.Properties;

public abstract class SlideListGalleryBaseButton : RibbonGalleryButton, ISlideListGalleryItem
{
    /// <summary>
    /// Owning popup, which OnSelected notifies. The parameterless and text-only constructors leave
    /// it unset, so derived classes assign it themselves.
    /// </summary>
    protected SlideListPopup popup;

    public abstract ISlide CreateSlide();
    public abstract IScene CreateScene();

    private void InitializeComponent()
    {
        LabelAlignment = Alignment.Left;
    }

    public virtual string Text { get; set; }

    protected override Size MeasureCore(RenderingContext context)
    {
        // Tiles have a fixed outer size of 108 by 114. With 4 pixels of padding on each side, the
        // measured content is 100 by 106.
        return new Size(108 - Padding.Horizontal, 114 - Padding.Vertical);
    }

    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        // Text starts at the top of its box. Clearing the format flags removes any flag such as
        // NoWrap, so long names can wrap.
        textFormat.StringFormat.LineAlignment = StringAlignment.Near;
        textFormat.StringFormat.FormatFlags = 0;
        base.DrawText(context, bounds, text, font, textFormat, state, color);
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        Image image = Image;
           
        Graphics graphics = context.Graphics;
        Rectangle contentBounds = ContentBounds;

        using (var p = new Pen(Color.FromArgb(98, 108, 129)))
        {
            graphics.DrawRectangle(p, contentBounds.Left, contentBounds.Top, contentBounds.Width - 1, contentBounds.Height - 1);
        }

        // With an image, a white inner frame sits one pixel inside the grey one, and the image is
        // fitted into the area one pixel further in. Without an image, the base class draws the
        // content.
        if (image != null)
        {
            contentBounds.Inflate(-1, -1);
            graphics.DrawRectangle(Pens.White, contentBounds.Left, contentBounds.Top, contentBounds.Width - 1, contentBounds.Height - 1);
            contentBounds.Inflate(-1, -1);
            contentBounds = DrawingHelper.ShrinkImageToFit(contentBounds, new Rectangle(0, 0, image.Width, image.Height), image);
            context.Renderer.DrawImage(context, contentBounds, image, state);
        }
        else
        {
            base.DrawContent(context, state);
        }
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // The popup is notified before the base selection handling runs.
        popup.NotifySlideSelected(this);
        return base.OnSelected(e);
    }

    public virtual string Description { get; set; }
    public virtual string FileName { get; set; }

    public SlideListPopup Popup
    {
        get { return popup; }
    }

    public SlideListGalleryBaseButton(SlideListPopup popup, string text)
        : this(text)
    {
        this.popup = popup;
    }

    public SlideListGalleryBaseButton(SlideListPopup popup, string text, string hint, string filename)
        : this(text)
    {
        this.popup = popup;
        // The hint becomes the body of an information tooltip.
        ToolTip = new SuperToolTip(Properties.Resources.Information, hint, null, false);
        FileName = filename;
    }

    public SlideListGalleryBaseButton(string text)
        : base(text)
    {
        InitializeComponent();
    }

    public SlideListGalleryBaseButton()
        : this(string.Empty)
    {
    }
}
