/*
 * Provides a drop-down entry of the score-type combo for one InteractionScoreType, with its text
 * taken from that type's description.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using ElbeLia.Shapes;

using Zaldaren.Windows.Forms;
using System.Drawing;

namespace ElbeLia.Commands.FormViewCommands
{
    internal sealed class RibbonScoreTypeComboItem : GalleryButton
    {
        public InteractionScoreType ScoreType { get; set; }
        public override string Text
        {
            get
            {
                return InteractionScoreTypeInfo.GetDescription(this.ScoreType);
            }
            // Stored in the base class, but the getter ignores it and always returns the
            // description.
            set
            {
                base.Text = value;
            }
        }

        public RibbonScoreTypeComboItem(InteractionScoreType scoreType)
        {
            this.MinimumSize = new Size(66, 22);
            this.Padding = new WidgetEdges(2, 2, 2, 2);
            this.ScoreType = scoreType;
        }
    }
}
