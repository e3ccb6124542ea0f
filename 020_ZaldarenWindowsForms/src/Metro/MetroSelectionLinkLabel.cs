/*
 * Link label whose link colours follow a selected flag: FormatControl stores the flag and
 * reapplies BaseLinkColor, while hover uses the Hover() variant of the same colour.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Zaldaren.Windows.Forms.Metro
{
    public class MetroSelectionLinkLabel : MetroLinkLabel, ISelectionFormattingConsumer
    {
        private bool Selected { get; set; }

        public MetroSelectionLinkLabel()
        {
            SetColors();
        }
        protected override Color BaseLinkColor
        {
            get => Selected ? MetroTheme.ColorTable.TableSelectedTextColor : MetroTheme.ColorTable.TableTextColor;
        }
        protected override Color HoverLinkColor
        {
            get => Selected ? MetroTheme.ColorTable.TableSelectedTextColor.Hover() : MetroTheme.ColorTable.TableTextColor.Hover();
        }

        public void FormatControl(bool selected)
        {
            Selected = selected;
            SetColors();
        }

        /// <summary>
        /// All four colours get one value, so clicking or visiting a link doesn't change its look.
        /// </summary>
        private void SetColors()
        {
            Color color = BaseLinkColor;
            ForeColor = color;
            ActiveLinkColor = color;
            LinkColor = color;
            VisitedLinkColor = color;
        }
    }
}
