/*
 * Gallery button for one slide transition: a centered icon with the transition's name in a band
 * along the bottom, reporting clicks to its ITransitionGallery. It is disabled at creation when
 * the current slide base is not the current slide and the transition lacks layer support.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Transitions;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class TransitionGalleryButton : RibbonGalleryButton
{
    private readonly SlideTransition transition;
    private readonly ITransitionGallery gallery;

    public SlideTransition Transition => transition;

    protected override Size MeasureContent() {
        return new Size(48, 44);
    }

    /// <summary>
    /// The overall size is 82 by 56 minus the padding; for example, 3 pixels on each side gives 76
    /// by 50.
    /// </summary>
    protected override Size MeasureCore(RenderingContext context) {
        return new Size(82 - Padding.Horizontal, 56 - Padding.Vertical);
    }

    protected override bool OnSelected(ActivateEventArgs e) {
        gallery.NotifyTransitionSelected(Transition);
        return base.OnSelected(e);
    }

    /// <summary>
    /// Replaces the base background with the highlight from GetHighlightInformation, adding the
    /// current-item highlight when Current is set.
    /// </summary>
    protected override void DrawBackground(RenderingContext context) {
        double TIME, REMAINDER;
        Rectangle r = Bounds;
        GetHighlightInformation(out TIME, out REMAINDER);
        DrawHighlight(context, r, TIME, REMAINDER);
        if (Current) {
            DrawCurrentHighlight(context);
        }
    }

    /// <summary>
    /// The icon is centered horizontally, 2 pixels below the top: a 48-wide image in a 76-wide area
    /// starts 14 pixels in. Text wider than the button gets a band twice the measured line height,
    /// lowered by 2 pixels, leaving room for two lines. Otherwise the band is 24 pixels high.
    /// </summary>
    protected override void DrawContent(RenderingContext context, DrawState state) {
        Image? image = Image;

        if (image != null) {
            var r = new Rectangle(ContentBounds.Left + ((ContentBounds.Width - image.Width) / 2), ContentBounds.Top + 2, image.Width, image.Height);
            context.Renderer.DrawImage(context, r, image, state);

            Size size = TextRenderer.MeasureText(Text, Font, new Size(Bounds.Width, 24));
            int height = 24;
            int offset = 0;
            if (size.Width > Bounds.Width) {
                height = size.Height * 2;
                offset = 2;
            }
            var rr = new Rectangle(Bounds.Left, Bounds.Bottom - height + offset, Bounds.Width, height);
            using (TextFormattingInformation tfi = TextFormattingInformation.CreateFormattingInformation(false, true, StringAlignment.Center, false)) {
                context.Renderer.DrawText(context, rr, Text, Font, tfi, state, ForeColor);
            }
        } else {
            base.DrawContent(context, state);
        }
    }

    public ITransitionGallery Gallery => gallery;

    /// <summary>
    /// The tooltip is created on first read and cached, so its text reflects Enabled at that
    /// moment.
    /// </summary>
    public override SuperToolTip ToolTip {
        get {
            SuperToolTip? t = base.ToolTip;
            if (t == null) {
                t = new SuperToolTip(TransitionItem.GetToolTipText(transition, Enabled));
                base.ToolTip = t;
            }
            return t;
        }
        set {
            base.ToolTip = value;
        }
    }

    public TransitionGalleryButton(ITransitionGallery gallery, SlideTransition transition) {
        this.gallery = gallery;
        this.transition = transition;
        Image = TransitionItem.GetImage(transition);
        Text = TransitionItem.GetText(transition);
        if(ProjectProvider.CurrentSlide != ProjectProvider.CurrentSlideBase && !TransitionItem.SupportsLayers(transition)) {
            Enabled = false;
        }
        ShowText = true;
    }
}
