/*
 * Defines a pill-shaped button style whose radius of 26 equals the button height, drawn as two
 * half circles.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using System.Drawing.Drawing2D;
    using Zaldaren.Design.ThreeSixtyDegreeMedia;
    using Properties;
    using Zaldaren.Design.Properties;

    public sealed class RibbonThreeSixtyDegreeMediaMarkerButtonStyle3Command : RibbonThreeSixtyDegreeMediaMarkerButtonBaseCommand
    {
        #region BaseCommand

        public override string ToolTipTitle
        {
            get { return ElbeLia.Properties.Resources.ThreeSixtyDegreeMediaButtonStyle3; }
        }

        #endregion

        #region Protected

        protected override int BorderRadius
        {
            get { return 26; }
        }

        protected override GraphicsPath GetButtonPath()
        {
            GraphicsPath path = new GraphicsPath();
            // The left half circle is a 26x26 box at x = 7, sweeping from the bottom through the
            // left. The right one sits at 57 - 26 = 31 and sweeps from the top through the right.
            // The path links the arcs along the top, and CloseAllFigures adds the bottom edge.
            path.AddArc(ButtonRect.Left, ButtonRect.Top, ButtonRect.Height, ButtonRect.Height, 90, 180);
            path.AddArc(ButtonRect.Right - ButtonRect.Height, ButtonRect.Top, ButtonRect.Height, ButtonRect.Height, 90 + 180,
                180);
            path.CloseAllFigures();
            return path;
        }

        #endregion
    }
}
