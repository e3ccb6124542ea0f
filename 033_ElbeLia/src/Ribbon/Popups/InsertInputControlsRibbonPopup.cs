/*
 * Fills the insert-controls gallery with three titled sections: four check box styles, four radio
 * button styles and two data entry fields. The viewport is 289 by 228 and can be resized in width
 * only.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Resources.Properties;
using ElbeLia.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Resources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Ribbon.Popups
{
    [ToolboxItem(false)]
    public sealed class InsertInputControlsRibbonPopup : InsertControlsRibbonPopup
    {
        protected override Size DefaultPopupSize => new(289, 228);

        protected override PopupResizeType PopupResizeType => PopupResizeType.Width;

        /// <summary>
        /// The list is typed as WidgetBase rather than RibbonGalleryButton so RibbonPopupHeading
        /// items can sit between the buttons. PopulateGallery adds the items in list order, so each
        /// heading comes directly before the buttons of its section, and moving an entry changes
        /// which section it falls under.
        /// </summary>
        protected override IEnumerable<WidgetBase> GetGalleryButtons()
        {
            return new List<WidgetBase>
            {
                new RibbonPopupHeading(Resources.PopupHeadingCheckBoxes),
                new ButtonGalleryButton(Command.GetCommand("NewCheckBoxStyle1")),
                new ButtonGalleryButton(Command.GetCommand("NewCheckBoxStyle2")),
                new ButtonGalleryButton(Command.GetCommand("NewCheckBoxStyle3")),
                new ButtonGalleryButton(Command.GetCommand("NewCheckBoxStyle4")),
                new RibbonPopupHeading(Resources.PopupHeadingRadioButtons),
                new ButtonGalleryButton(Command.GetCommand("NewRadioButtonStyle1")),
                new ButtonGalleryButton(Command.GetCommand("NewRadioButtonStyle2")),
                new ButtonGalleryButton(Command.GetCommand("NewRadioButtonStyle3")),
                new ButtonGalleryButton(Command.GetCommand("NewRadioButtonStyle4")),
                new RibbonPopupHeading(Resources.PopupHeadingDataEntry),                
                new ButtonGalleryButton(Command.GetCommand("RibbonTextEntry")),
                new ButtonGalleryButton(Command.GetCommand("RibbonNumericTextEntry"))
            };
        }
    }
}
