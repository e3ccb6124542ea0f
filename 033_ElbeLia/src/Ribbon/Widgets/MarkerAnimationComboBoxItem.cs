/*
 * Entry in the marker-animation combo box. It is a gallery button that holds one MarkerAnimation
 * and its description text. It draws an extra highlight while it is the owning combo box's
 * selected item.
 */
using System.Drawing;

using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MarkerAnimationComboBoxItem : GalleryButton
    {
        /// <summary>
        /// Default is kept when the single-argument constructor is used.
        /// </summary>
        private Zaldaren.Enums.MarkerAnimation animation = Zaldaren.Enums.MarkerAnimation.Default;
        private readonly MarkerAnimationComboBox combobox;

        public Zaldaren.Enums.MarkerAnimation Animation
        {
            get => animation;
            set => animation = value;
        }

        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            // Compared by reference, so only this exact instance gets the highlight.
            if (this.combobox.SelectedItem == this)
            {
                this.DrawHighlight(context, base.Bounds, 0.6, 0.6);
            }
        }

        private void InitializeComponent()
        {
            this.MinimumSize = new Size(67, 13);
            this.Padding = new WidgetEdges(2, 1, 2, 1);
        }

        public MarkerAnimationComboBoxItem(MarkerAnimationComboBox comboBox)
        {
            this.combobox = comboBox;
            InitializeComponent();
        }

        /// <summary>
        /// Runs the one-argument constructor first for size and padding, then takes the caption
        /// from MarkerAnimationInfo.GetDescription.
        /// </summary>
        public MarkerAnimationComboBoxItem(MarkerAnimationComboBox comboBox, Zaldaren.Enums.MarkerAnimation animation) : this(comboBox)
        {
            this.animation = animation;
            this.Text = MarkerAnimationInfo.GetDescription(animation);
        }

    }
}
