/*
 * Defines a rounded-rectangle button style that reports a radius of 6 to the editor and draws its
 * preview with 10x10 corner arcs.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using System.Drawing.Drawing2D;
    using Zaldaren.Design.ThreeSixtyDegreeMedia;
    using Properties;
    using Zaldaren.Design.Properties;

    public sealed class RibbonThreeSixtyDegreeMediaMarkerButtonStyle1Command : RibbonThreeSixtyDegreeMediaMarkerButtonBaseCommand
    {
        #region BaseCommand

        public override string ToolTipTitle
        {
            get { return ElbeLia.Properties.Resources.ThreeSixtyDegreeMediaButtonStyle1; }
        }

        #endregion

        #region Protected
        
        protected override int BorderRadius
        {
            get { return 6; }
        }

        protected override GraphicsPath GetButtonPath()
        {
            GraphicsPath path = new GraphicsPath();
            int arc = 10;
            int segment = 10;
            var x = ButtonRect.Left;
            // Corners are inset by arc + 1 so the arcs stay inside ButtonRect: r = 7 + (50 - 11) =
            // 46 and b = 11 + (26 - 11) = 26, so the right and bottom arcs span 46..56 and 26..36.
            var r = ButtonRect.Left + (ButtonRect.Width - (arc + 1));
            var y = ButtonRect.Top;
            var b = ButtonRect.Top + (ButtonRect.Height - (segment + 1));

            // Arcs go clockwise from the top right, and CloseAllFigures joins the last corner back
            // to the first.
            path.AddArc(r, y, arc, segment, 270, 90); // Top Right
            path.AddArc(r, b, arc, segment, 0, 90); // Bottom Right
            path.AddArc(x, b, arc, segment, 90, 90); // Bottom Left
            path.AddArc(x, y, arc, segment, 180, 90); // Top Left
            path.CloseAllFigures();

            return path;
        }

        #endregion
    }
}
