/*
 * Gives the shared insert-controls popup a 209 by 199 gallery that cannot be resized and three
 * button styles, each bound to a command looked up by name.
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
    public sealed class InsertButtonsRibbonPopup : InsertControlsRibbonPopup
    {
        protected override Size DefaultPopupSize => new(209, 199);

        protected override PopupResizeType PopupResizeType => PopupResizeType.None;

        /// <summary>
        /// The base class calls this each time the popup is about to open, so new button objects
        /// are built on every opening.
        /// </summary>
        protected override IEnumerable<WidgetBase> GetGalleryButtons()
        {
            return new List<RibbonGalleryButton>
            {
                new ButtonGalleryButton(Command.GetCommand("RibbonRectButton")),
                new ButtonGalleryButton(Command.GetCommand("RibbonButton")),
                new ButtonGalleryButton(Command.GetCommand("RibbonPillButton"))
            };
        }
    }
}
