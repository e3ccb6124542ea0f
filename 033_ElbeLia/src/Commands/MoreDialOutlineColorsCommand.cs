/*
 * Handles a colour chosen from the "more colours" picker for dial outlines. After the base handler
 * runs, the chosen Color goes to both the dial face's last line colour and its current line
 * colour, inside one undo group.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class MoreDialOutlineColorsCommand : MoreColorsCommand
    {
        #region Properties

        public override string Text
        {
            get { return Resources.AndMoreBoderColorsDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.MoreBoderColors; }
        }

        #endregion

        #region Methods

        private MoreDialOutlineColorsCommand()
        {
        }

        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);
            // Both assignments share one undo group, so a single undo reverts them together.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.BorderColor, null))
            {
                exFormatterContext.DialFaceLastLineColor = Color;
                exFormatterContext.DialFaceLineColor = Color;
            }
        }

        #endregion
    }
}
