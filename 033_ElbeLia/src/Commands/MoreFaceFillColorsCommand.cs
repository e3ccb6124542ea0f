/*
 * Handles a colour chosen from the "more colours" picker for dial faces. Once the base handler has
 * run, the chosen Color is stored as both the dial face's last fill colour and its current fill
 * colour, inside one undo group.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class MoreFaceFillColorsCommand : MoreColorsCommand
    {
        #region Properties

        public override string Text
        {
            get { return Resources.AndMoreFaceColorsDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.MoreFaceColors; }
        }

        #endregion

        #region Methods

        private MoreFaceFillColorsCommand()
        {
        }

        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);
            // Grouping both assignments lets one undo step take back the remembered and the
            // applied fill colour together.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.FaceColor, null))
            {
                exFormatterContext.DialFaceLastFillColor = Color;
                exFormatterContext.DialFaceFillColor = Color;
            }
        }

        #endregion
    }
}
