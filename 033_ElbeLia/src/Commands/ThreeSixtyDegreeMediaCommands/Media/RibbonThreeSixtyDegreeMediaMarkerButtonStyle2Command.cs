/*
 * Defines a square-cornered button style with a radius of 0, whose preview outline is exactly
 * ButtonRect.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using System.Drawing.Drawing2D;
    using Zaldaren.Design.ThreeSixtyDegreeMedia;
    using Properties;
    using Zaldaren.Design.Properties;

    public sealed class RibbonThreeSixtyDegreeMediaMarkerButtonStyle2Command : RibbonThreeSixtyDegreeMediaMarkerButtonBaseCommand
    {
        #region BaseCommand

        public override string ToolTipTitle
        {
            get { return ElbeLia.Properties.Resources.ThreeSixtyDegreeMediaButtonStyle2; }
        }

        #endregion

        #region Protected

        protected override int BorderRadius
        {
            get { return 0; }
        }

        protected override GraphicsPath GetButtonPath()
        {
            GraphicsPath path = new GraphicsPath();
            // The plain rectangle matches the zero radius sent to the editor.
            path.AddRectangle(ButtonRect);
            return path;
        }

        #endregion
    }
}
