/*
 * Handles a colour chosen from the "more colours" picker for marker labels. After the base
 * colour-change handler, the chosen Color becomes both the marker label's last fill colour and the
 * label's current fill colour, within one undo group.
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
    public sealed class MoreLabelFillColorsCommand : MoreColorsCommand
    {
        #region Constructors

        private MoreLabelFillColorsCommand()
        {
        }
        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.AndMoreLabelColorsDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.MoreLabelColors; }
        }

        #endregion

        #region Methods
        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);
            // Both fill assignments fall inside this group, so they undo as a single step.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.LabelColor, null))
            {
                exFormatterContext.MarkerLabelLastFillColor = Color;
                exFormatterContext.LabelFillColor = Color;
            }
        }
        #endregion
    }
}
