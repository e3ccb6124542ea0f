/*
 * Provides the ribbon text-alignment command, which shows a text-alignment popup that is created
 * on demand. The command is enabled only when the font base command's own checks pass and the
 * current formatter context supports the text alignment paragraph style. The popup lives until the
 * command is disposed.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Spelling;
using System.ComponentModel;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAlignTextCommand : RibbonFontBaseCommand, IRibbonPopupCommand
    {
        #region Fields

        /// <summary>
        /// The popup control
        /// </summary>
        private RibbonPopup popup;

        #endregion Fields

        #region Constructor

        internal RibbonAlignTextCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.TextAlignCenter);
            QuickAccessKey = "AT";
        }

        #endregion Constructor

        #region Properties

        public override string Text => Properties.Resources.RibbonAlignTextCommandText;

        /// <inheritdoc />
        public override string ToolTipTitle => Properties.Resources.RibbonAlignTextCommandToolTipTitle;

        /// <summary>
        /// The popup is created on first access and cached in the field until disposal.
        /// </summary>
        public IRibbonPopup Popup => popup ?? (popup = new UI.Ribbon.Popups.TextAlignRibbonPopup());

        #endregion Properties

        #region Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The popup is released only when disposing managed resources. The field is then
            // cleared, so a later Popup read creates a fresh instance.
            if (disposing && popup != null)
            {
                ((Component)popup).Dispose();
                popup = null;
            }
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            // The base call runs first because it sets Enabled.
            base.OnUpdate();
            // The next line narrows Enabled by ANDing it with the paragraph-style check. If
            // base.OnUpdate ran after it instead, the check would be overwritten.
            Enabled = Enabled && UI.Ribbon.FormatterContext.SupportsParagraphStyle(EditorParagraphStyle.TextAlignment);
        }

        #endregion Methods
    }
}
