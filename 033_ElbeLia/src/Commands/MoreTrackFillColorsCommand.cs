/*
 * Handles a colour chosen from the "more colours" picker for slider tracks. After the base
 * handler, the chosen Color is stored as the slider track's last fill colour and applied as the
 * current track fill colour, inside one undo group.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using System;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class MoreTrackFillColorsCommand : MoreColorsCommand
    {
        #region Constructors

        private MoreTrackFillColorsCommand()
        {
        }
        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.AndMoreTrackColorsDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.MoreTrackColors; }
        }

        #endregion

        #region Methods
        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);
            // Both track fill writes share this group, so a single undo step reverts them.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.TrackColor, null))
            {
                exFormatterContext.SliderTrackLastFillColor = Color;
                exFormatterContext.TrackFillColor = Color;
            }
        }
        #endregion
    }
}
