/*
 * Draws the localized report-a-bug text on a Metro caption button and sizes the button to fit that
 * text. The constructor sets visibility once from the resolved helper and measures the text. Paint
 * draws the same resource text after the base painting. Both use CreateFont, which builds a new
 * font on each call that the caller disposes.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Autofac;

namespace Zaldaren.Windows.Forms.Metro
{
    internal sealed class MetroReportABugButton : MetroCaptionButton
    {
        #region Constants
        /// <summary>
        /// Pixels added to the measured text width; text measuring 60 px gives a 68 px wide button.
        /// </summary>
        private const int TextMargin = 8;
        #endregion

        #region Constructors

        public MetroReportABugButton(Form form, MetroCaptionButtonStyle style, ICaptionColors captionColors)
            : base(form, style, captionColors)
        {
            // In design mode the && stops before the container is used, so the button is hidden
            // without resolving the helper.
            Visible = !IDE.DesignMode && ContainerFactoryBase.Container.Resolve<IReportABugHelper>().TitleBarButtonsVisible;

            var text = Zaldaren.Resources.Properties.Resources.ReportABug;

            // With an empty resource string the width from the base constructor is kept.
            if (!string.IsNullOrEmpty(text))
            {
                using (var font = CreateFont())
                {
                    var size = TextRenderer.MeasureText(text, font);
                    var bounds = Bounds;

                    // Only the width changes; position and height stay as the base set them.
                    bounds.Width = size.Width + TextMargin;

                    Bounds = bounds;
                }
            }
        }
        #endregion

        #region Methods
        private Font CreateFont()
        {
            // Outside the designer a DeviceIndependentFont in pixel units is used; the designer
            // gets a plain Font of the same name and size.
            if(!IDE.DesignMode)
            {
                return new DeviceIndependentFont(
                  MetroTheme.Fontname,
                  MetroTheme.DefaultFontSize,
                  FontStyle.Regular,
                  GraphicsUnit.Pixel,
                  (byte)1,
                  default,
                  true);
            }

            return new Font(MetroTheme.Fontname, MetroTheme.DefaultFontSize);
        }
        #endregion

        #region Overrides
        protected override void Paint(Graphics g, MetroCaptionButtonState state)
        {
            // The base paints the button first, so the text lands on top of it.
            base.Paint(g, state);

            var text = Zaldaren.Resources.Properties.Resources.ReportABug;

            if(!string.IsNullOrEmpty(text))
            {
                using(var font = CreateFont())
                {
                    MetroRenderer.DrawText(
                        g, text, font,
                        Bounds, ColorTable.BetaButtonFontColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
            }
        }
        #endregion
    }
}
