/*
 * A drop-down entry for one preset font size in the font size combo box, which creates one entry
 * per size. Its Text is the size formatted with the current culture, so 10.5 shows as "10.5" or
 * "10,5". It reserves at least 25 by 13 with padding of 2 on each side.
 */
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class RibbonFontSizeComboBoxItem : RibbonGalleryButton
    {
        private float size;
        private RibbonFontSizeComboBox combobox;

        protected override bool SupportsLivePreview => true;
        protected override Size MeasureContent()
        {
            return System.Drawing.Size.Empty;
        }

        public float Size
        {
            get => size;
            set => size = value;
        }

        private void InitializeComponent()
        {
            this.MinimumSize = new Size(25, 13);
            Padding = new WidgetEdges(2, 2, 2, 2);
        }

        public override string Text
        {
            get => size.ToString();
            set => base.Text = value;
        }

        public RibbonFontSizeComboBoxItem(RibbonFontSizeComboBox comboBox)
        {
            combobox = comboBox;
            InitializeComponent();
        }

        public RibbonFontSizeComboBoxItem(RibbonFontSizeComboBox comboBox, float size)
            : this(comboBox)
        {
            this.size = size;
        }
    }
}
