/*
 * Fills the insert-controls gallery with three slider styles, standard, square and mini, in a
 * fixed 209 by 169 viewport that cannot be resized.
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
    public sealed class InsertSlidersRibbonPopup : InsertControlsRibbonPopup
    {
        protected override Size DefaultPopupSize => new(209, 169);

        protected override PopupResizeType PopupResizeType => PopupResizeType.None;

        /// <summary>
        /// Each command is cast with as to NewSliderControlCommand, so one of another type reaches
        /// SliderGalleryButton as null; the buttons are rebuilt before every opening.
        /// </summary>
        protected override IEnumerable<WidgetBase> GetGalleryButtons()
        {
            return new List<RibbonGalleryButton>
            {
                new SliderGalleryButton(Command.GetCommand("NewSliderStyle1") as NewSliderControlCommand),
                new SliderGalleryButton(Command.GetCommand("NewSliderStyleSquare1") as NewSliderControlCommand),
                new SliderGalleryButton(Command.GetCommand("NewSliderStyleMini1") as NewSliderControlCommand)
            };
        }
    }
}
