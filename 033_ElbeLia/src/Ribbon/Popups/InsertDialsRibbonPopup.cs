/*
 * Fills the insert-controls gallery with three dial styles and adds a menu with a single
 * convert-to-dial item below it. The viewport starts at 209 by 169 and can be resized in width
 * only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Commands;
using ElbeLia.Commands.DialCommands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [ToolboxItem(false)]
    public sealed class InsertDialsRibbonPopup : InsertControlsRibbonPopup
    {
        protected override Size DefaultPopupSize => new(209, 169);

        protected override PopupResizeType PopupResizeType => PopupResizeType.Width;

        protected override void SetupGallery()
        {
            // The menu is added after base.SetupGallery has added the gallery, so it comes after
            // the gallery in Items.
            base.SetupGallery();

            //  Convert to Dial
            var convertMenu = new RibbonMenu();
            var convertDialCommand = Command.GetCommand("ConvertToDial");
            convertMenu.Items.Add(new RibbonMenuItem(convertDialCommand, "", false));
            Items.Add(convertMenu);
        }

        /// <summary>
        /// Each command is cast with as; a command found under one of these names but not of type
        /// NewDialControlCommand reaches DialGalleryButton as null.
        /// </summary>
        protected override IEnumerable<WidgetBase> GetGalleryButtons()
        {
            return new List<RibbonGalleryButton>
            {
                new DialGalleryButton(Command.GetCommand("NewDialStyle1") as NewDialControlCommand),
                new DialGalleryButton(Command.GetCommand("NewDialStyle2") as NewDialControlCommand),
                new DialGalleryButton(Command.GetCommand("NewDialStyle3") as NewDialControlCommand)
            };
        }
    }
}
