using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonSkipComboItem class.
    /// </summary>
    /// <seealso cref="Zaldaren.Ribbon.Items.GalleryButton" />
    public sealed class RibbonSkipComboItem : GalleryButton
    {
        private bool skip;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonSkipComboItem"/> class.
        /// </summary>
        public RibbonSkipComboItem(bool skip)
        {
            MinimumSize = new Size(96, 22);
            Padding = new WidgetEdges(2, 2, 2, 2);
            this.skip = skip;
        }

        /// <summary>
        /// Gets or sets the skip.
        /// </summary>
        /// <value>
        /// The skip.
        /// </value>
        public bool Skip
        {
            get => skip;
            set => skip = value;
        }

        /// <summary>
        /// True shows "User may skip" and false shows "User must answer". The shown text ignores
        /// any text that is set.
        /// </summary>
        public override string Text
        {
            get => !skip ? Properties.Resources.UserMustAnswer : Properties.Resources.UserMaySkip;
            set => base.Text = value;
        }
    }
}
