/*
 * Gallery button standing for a group of slides that share the same theme colours and fonts. The
 * gallery creates it with a first slide and adds further matching slides through AddSlide. The
 * colours, fonts and text styles it exposes come from the first slide only. The tooltip and
 * thumbnail are built on first read and then cached. Dispose releases the thumbnail and clears the
 * slide list. Selecting the button hands it to the owning gallery, which applies its theme.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Ribbon.Widgets
{
    internal sealed class FeedbackMasterThemeGalleryButton : RibbonGalleryButton
    {
        private List<ISlideBase> slides = new List<ISlideBase>();
        private RibbonFeedbackMasterThemeGallery gallery;
        private Image image;

        public IThemeColors Colors => slides.FirstOrDefault()?.ThemeColors;

        public IThemeFonts Fonts => slides.FirstOrDefault()?.ThemeFonts;

        public ITextStyles TextStyles => slides.FirstOrDefault()?.TextStyles;

        public override SuperToolTip ToolTip
        {
            get
            {
                SuperToolTip toolTip = base.ToolTip;

                if (toolTip == null)
                {
                    // Built once and stored in base.ToolTip. The description switches to the
                    // multiple-slides text, with the slide count, when more than one slide shares
                    // this theme.
                    toolTip = new SuperToolTip(string.Format(Resources.FeedbackMasterThemeGalleryButtonToolTipTitle, Colors.Name, Fonts.Name))
                    {
                        Description = this.slides.Count > 1 ? string.Format(Resources.FeedbackMasterThemeGalleryButtonToolTipTextMultiple, this.slides.Count) : Resources.FeedbackMasterThemeGalleryButtonToolTipTextSingle
                    };

                    base.ToolTip = toolTip;
                }

                return toolTip;
            }
            set => base.ToolTip = value;
        }

        public override Image Image {
            get
            {

                if (image == null) {
                    // Drawn from the first slide into a 60x44 bitmap, inside the 64x48 content
                    // size measured below. The setter ignores assigned images, so the generated
                    // thumbnail is what is shown.
                    image = new Bitmap(60, 44, PixelFormat.Format32bppPArgb);
                    MasterSlide.DrawThemeThumbnail(image, slides.First());
                }

                return image;
            }
            set { }
        }

        public FeedbackMasterThemeGalleryButton(RibbonFeedbackMasterThemeGallery gallery, ISlideBase slide)
        {
            this.gallery = gallery;
            this.slides.Add(slide);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing) {
                this.image?.Dispose();
                this.image = null;
                this.gallery = null;
                this.slides.Clear();
            }
        }

        public void AddSlide(ISlideBase slide)
        {
            slides.Add(slide);
        }

        protected override Size MeasureContent() => new Size(64, 48);

        protected override bool OnSelected(Zaldaren.Ribbon.ActivateEventArgs e)
        {
            // The gallery applies the theme before the base selection handling runs.
            this.gallery.NotifyButtonSelected(this);
            return base.OnSelected(e);
        }
    }
}
