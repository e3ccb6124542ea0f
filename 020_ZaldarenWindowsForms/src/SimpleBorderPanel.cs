/*
 * Gives BorderPanel a solid outline whose color and thickness can be set, gray and 1 pixel by
 * default, with a transparent fill and a base BorderRadius of 2.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    public sealed class SimpleBorderPanel : BorderPanel
    {
        #region Constants 

        private const int DefaultBorderThickness = 1;
        private static readonly Color DefaultBorderColor = Color.Gray;

        #endregion

        #region Properties 

        public Color BorderColor { get; set; }

        public int BorderThickness { get; set; }

        #endregion

        #region Construction 

        public SimpleBorderPanel()
        {
            BorderRadius = 2;
            BorderColor = DefaultBorderColor;
            BorderThickness = DefaultBorderThickness;
        }

        #endregion

        #region Methods 
        
        /// <summary>
        /// Builds a new Pen on each call from the current properties, so changes take effect at the
        /// next request.
        /// </summary>
        protected override Pen GetBorderPen()
        {
            return new Pen(BorderColor, BorderThickness);
        }

        protected override Brush GetBorderFillBrush()
        {
            // By default, the fill is transparent.
            return new SolidBrush(Color.Transparent);
        }

        #endregion
    }
}
