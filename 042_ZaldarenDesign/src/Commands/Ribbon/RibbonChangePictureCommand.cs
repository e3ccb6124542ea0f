/*
 * Ribbon command that replaces a picture. It builds on the change-from-file command and adds a
 * popup. The caption gains the display language code when a multi-language project shows a
 * non-primary language and the picture context can be localized. It listens for project, selection
 * and language changes. It is shown only while a slide is being edited, and is enabled there when
 * a project exists and the picture can be changed.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using PProperties = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    internal class RibbonChangePictureCommand : ChangePictureFromFileCommand, IRibbonPopupCommand
    {
        #region constructor

        public override string Text
        {
            get
            {
                // Example: a multi-language project displaying its secondary language with
                // two-letter name "de" gives the caption followed by " (DE)".
                if (Project != null && Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage() && ChangeablePictureContext.CanLocalize)
                {
                    return Resources.ReplacePicture + " (" + Project.Languages.DisplayLanguage.TwoLetterName.ToUpperInvariant() + ")";
                }
                return Resources.ReplacePicture;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return PProperties.PictureChangeToolTip;
            }
        }

        private Zaldaren.Design.UI.Ribbon.Popups.RibbonChangePicturePopup popup;
        public IRibbonPopup Popup
        {
            get
            {
                // Created on first access and reused afterwards.
                if (popup == null)
                    popup = new Zaldaren.Design.UI.Ribbon.Popups.RibbonChangePicturePopup();

                return popup;
            }
        }

        internal RibbonChangePictureCommand()
            : base()
        {
            this.Enabled = true;
            this.Visible = true;
            this.Events = ProjectEvent.CurrentProjectChanged |
                ProjectEvent.ShapeSelectionChanged |
                ProjectEvent.CurrentLanguageChanged;

            this.Image = StockResources.GetSharedImage(StockImages.ImageMask_20_53117);
            this.QuickAccessKey = "G";
        }

        #endregion

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Hidden and disabled by default, so anything other than slide editing with a current
            // slide leaves the command off.
            Visible = false;
            Enabled = false;

            if (EditingSlide && ProjectProvider.CurrentSlideBase != null)
            {
                // Inside slide editing the command is always visible, but it is enabled only when
                // the picture context allows a change.
                Enabled = HasProject && ChangeablePictureContext.CanChange;
                Visible = true;
            }

            // Refresh runs on every update, after Visible and Enabled have their final values.
            Refresh();
        }
    }
}
