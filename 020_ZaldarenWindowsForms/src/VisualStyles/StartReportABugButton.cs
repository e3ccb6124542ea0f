/*
 * Title-bar caption button that shows report-a-bug text from a helper resolved once from the
 * container. In design mode the helper stays null, so the button is hidden and no text is drawn. A
 * single 9-point font, created with the instance, serves both measuring and painting. UpdateStyle
 * runs from the constructor and can be called again to refresh visibility and width from the
 * helper.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using Autofac;

namespace Zaldaren.Windows.Forms.VisualStyles
{
    internal sealed class StartReportABugButton : CaptionButton
    {
        #region Fields
        private readonly IReportABugHelper ReportABugHelper;
        /// <summary>
        /// Created once per button and reused by every Paint and UpdateStyle call.
        /// </summary>
        private readonly Font font = new DeviceIndependentFont(
            MetroTheme.Fontname,
            9,
            FontStyle.Regular,
            GraphicsUnit.Point,
            (byte)1,
            default,
            true);
        #endregion

        #region Constructors
        public StartReportABugButton(ICaptionButtonContainer skin, CaptionButtonStyle style)
            : base(skin, style, false)
        {
            // Null in the designer; every use below goes through ?. so no resolution happens
            // there.
            ReportABugHelper = IDE.DesignMode ? null : ContainerFactoryBase.Container.Resolve<IReportABugHelper>();

            UpdateStyle();
        }
        #endregion

        #region Overrides
        protected override void Paint(Graphics g, CaptionButtonState state)
        {
            base.Paint(g, state);

            var text = ReportABugHelper?.Text;

            if (!string.IsNullOrEmpty(text))
            {
                var rect = Bounds;

                // Typographic format centred both ways, placing the text in the middle of the
                // button.
                using (var sFormat = new StringFormat(StringFormat.GenericTypographic) { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center })
                using (var brush = new SolidBrush(MetroTheme.ColorTable.CaptionButtonFontColor))
                {
                    // Sets the hint on the Graphics passed in, so it also affects later drawing on
                    // it.
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                    g.DrawString(text, font, brush, rect, sFormat);
                }
            }
        }
        #endregion

        #region Methods
        public void UpdateStyle()
        {
            // A null helper gives false, so the button is hidden.
            var visible = ReportABugHelper?.TitleBarButtonsVisible ?? false;

            Visible = visible;

            var text = ReportABugHelper?.ButtonText;

            // With no button text the previous width is kept.
            if (!string.IsNullOrEmpty(text))
            {
                // For example, text measuring 70 px gives a width of 78 px.
                const int TextMargin = 8;

                var size = TextRenderer.MeasureText(text, font);
                var bounds = Bounds;

                bounds.Width = size.Width + TextMargin;

                Bounds = bounds;
            }
        }
        #endregion
    }
}
