using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonScoreTypeComboItem class.
    /// </summary>
    /// <seealso cref="Zaldaren.Ribbon.Items.GalleryButton" />
    public sealed class RibbonScoreTypeComboItem : GalleryButton
    {
        private Zaldaren.Design.Shapes.ScoreType scoreType;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonScoreTypeComboItem"/> class.
        /// </summary>
        public RibbonScoreTypeComboItem(Zaldaren.Design.Shapes.ScoreType scoreType)
        {
            MinimumSize = new Size(66, 22);
            Padding = new WidgetEdges(2, 2, 2, 2);
            this.scoreType = scoreType;

        }

        /// <summary>
        /// Gets or sets the score type.
        /// </summary>
        /// <value>
        /// The score type.
        /// </value>
        public ScoreType ScoreType
        {
            get => scoreType;
            set => scoreType = value;
        }

        /// <summary>
        /// The shown text always comes from the score type's description and ignores any text that
        /// is set.
        /// </summary>
        public override string Text
        {
            get => ScoreTypeInfo.GetDescription(ScoreType);
            set => base.Text = value;
        }
    }
}
