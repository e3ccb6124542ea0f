/*
 * Fills the insert-controls gallery with three hotspot buttons, oval, rectangle and freeform, in a
 * 217 by 57 viewport that can be resized in width only.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [ToolboxItem(false)]
    public sealed class InsertHotspotsRibbonPopup : InsertControlsRibbonPopup
    {
        protected override Size DefaultPopupSize => new(217, 57);

        protected override PopupResizeType PopupResizeType => PopupResizeType.Width;

        /// <summary>
        /// The base popup calls this before each opening, so the three buttons are rebuilt every
        /// time.
        /// </summary>
        protected override IEnumerable<WidgetBase> GetGalleryButtons()
        {
            return new List<RibbonGalleryButton>
            {
                new ButtonGalleryButton(Command.GetCommand("NewHotSpotOval")),
                new ButtonGalleryButton(Command.GetCommand("NewHotSpotRectangle")),
                new ButtonGalleryButton(Command.GetCommand("NewHotSpotFreeform"))
            };
        }
    }
}
