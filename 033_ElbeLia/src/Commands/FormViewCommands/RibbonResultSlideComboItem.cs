/*
 * Provides one drop-down entry of the result-slide combo, standing for a result slide or, when
 * built with null, for the None choice.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using ElbeLia.Properties;

using Zaldaren.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
    internal sealed class RibbonResultSlideComboItem : GalleryButton
    {
        private const int MinHeight = 22;
        private readonly ISlide resultSlide;

        public override string Text
        {
            get
            {
                // A null slide shows the localized None text; any other slide shows its display
                // name.
                return resultSlide == null ? Properties.Resources.None : resultSlide.DisplayName;
            }
            // Assignments are ignored, so the text always follows the slide.
            set { }
        }

        public int DesiredWidth
        {
            get
            {
                // Measured text width plus horizontal padding; text measuring 60 pixels gives 60 +
                // 2 + 2 = 64.
                return TextRenderer.MeasureText(Text, Font).Width + Padding.Left + Padding.Right;
            }
        }

        public Guid SlideGuid
        {
            get
            {
                // Empty for the None item, which is what SetCheckedItem matches when the slide has
                // no result slide.
                if (resultSlide == null)
                    return Guid.Empty;
                return resultSlide.Guid;
            }
        }

        public RibbonResultSlideComboItem(ISlide resultSlide)
        {
            this.MinimumSize = new Size(66, MinHeight);
            this.Padding = new WidgetEdges(2, 2, 2, 2);
            this.resultSlide = resultSlide;
        }

        public void ResetWidth(int width)
        {
            // Padding is subtracted first, so a 70-pixel drop-down gives a 66-pixel minimum width.
            width -= Padding.Left + Padding.Right;
            this.MinimumSize = new Size(width, MinHeight);
        }
    }
}
