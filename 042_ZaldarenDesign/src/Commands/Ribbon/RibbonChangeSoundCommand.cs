/*
 * Ribbon command for replacing sound through a popup. It is enabled and visible from construction,
 * and its own update and execute steps do nothing, so they never alter that state. The caption
 * carries the display language code in upper case when a multi-language project is not showing its
 * primary language. The popup is created on first access.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using PProperties = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonChangeSoundCommand : BaseCommand, IRibbonPopupCommand
    {
        #region constructor

        private RibbonChangeSoundCommand()
        {
            this.Events = ProjectEvent.CurrentProjectChanged |
                ProjectEvent.CurrentLanguageChanged;

            this.Image = StockResources.GetSharedImage(StockImages.Sound);

            Enabled = true;
            Visible = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Disposes the popup whenever one exists, whatever the disposing flag is.
            popup?.Dispose();
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                if ((Project != null) && (Project.IsMultiLanguageProject))
                {
                    if (!Project.Languages.IsDisplayingPrimaryLanguage())
                    {
                        // Example: display language "fr" gives the caption followed by " (FR)".
                        // ToUpper here follows the current culture.
                        return Resources.ChangeAudioCommandText + " (" + Project.Languages.DisplayLanguage.TwoLetterName.ToUpper() + ")";
                    }
                }
                return Resources.ChangeAudioCommandText;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return PProperties.ChangeSoundToolTip;
            }
        }

        #endregion

        protected override void OnExecute(params object[] values)
        {

        }

        /// <summary>
        /// The empty update leaves the Enabled and Visible values set in the constructor unchanged.
        /// </summary>
        protected override void OnUpdate()
        {

        }

        private RibbonChangeSoundPopup popup;
        public IRibbonPopup Popup
        {
            get
            {
                // Created on first access and reused afterwards.
                if (popup == null)
                    popup = new RibbonChangeSoundPopup();
                return popup;
            }
        }
    }
}
