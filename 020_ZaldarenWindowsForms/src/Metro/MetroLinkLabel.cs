using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// A link label in the Metro font and colours: the link colour from the theme, lighter under
    /// the mouse.
    /// </summary>
    public class MetroLinkLabel : LinkLabel
    {
        private MetroLinkLabelType labelType;
        private Color? baseLinkColor;
        private Color? hoverLinkColor;
        private bool mouseIsOver;

        public MetroLinkLabel()
        {
            base.Font = new Font(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            LinkBehavior = LinkBehavior.HoverUnderline;
            ApplyColors();
        }

        [DefaultValue(MetroLinkLabelType.Normal)]
        public MetroLinkLabelType LabelType
        {
            get => labelType;
            set
            {
                labelType = value;
                LinkBehavior = value == MetroLinkLabelType.Underline ? LinkBehavior.AlwaysUnderline : LinkBehavior.HoverUnderline;
                ApplyColors();
            }
        }

        /// <summary>The colour of the link at rest.</summary>
        protected virtual Color BaseLinkColor
        {
            get => baseLinkColor ?? (labelType == MetroLinkLabelType.LearnMore ? MetroTheme.ColorTable.LearnMoreColor : MetroTheme.ColorTable.TriggerLinkColor);
            set
            {
                baseLinkColor = value;
                ApplyColors();
            }
        }

        /// <summary>The colour of the link under the mouse.</summary>
        protected virtual Color HoverLinkColor
        {
            get => hoverLinkColor ?? BaseLinkColor.Hover();
            set
            {
                hoverLinkColor = value;
                ApplyColors();
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            mouseIsOver = true;
            ApplyColors();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            mouseIsOver = false;
            ApplyColors();
            base.OnMouseLeave(e);
        }

        private void ApplyColors()
        {
            LinkColor = mouseIsOver ? HoverLinkColor : BaseLinkColor;
            ActiveLinkColor = HoverLinkColor;
        }
    }
}
