using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonShuffleComboItem class.
    /// </summary>
    /// <seealso cref="Zaldaren.Ribbon.Items.GalleryButton" />
    public sealed class RibbonShuffleComboItem : GalleryButton
    {
        private bool shuffle;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonShuffleComboItem"/> class.
        /// </summary>
        public RibbonShuffleComboItem(bool shuffle)
        {
            MinimumSize = new Size(66, 22);
            Padding = new WidgetEdges(2, 2, 2, 2);
            this.shuffle = shuffle;
        }

        /// <summary>
        /// Gets or sets the shuffle.
        /// </summary>
        /// <value>
        /// The shuffle.
        /// </value>
        public bool Shuffle
        {
            get => shuffle;
            set => shuffle = value;
        }

        /// <summary>
        /// False shows "None" and true shows "Answers". The shown text ignores any text that is
        /// set.
        /// </summary>
        public override string Text
        {
            get => !shuffle ? Zaldaren.Resources.Properties.Resources.None : Properties.Resources.Answers;
            set => base.Text = value;
        }
    }
}
