/*
 * Fixed-height, image-less combo box entry that shows its string and can serve as a non-selectable
 * header.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    internal sealed class ColorSchemeItem : IMetroComboBoxItem
    {
        public object Value { get; private set; }

        public string Description { get; private set; }

        public string Warning => string.Empty;

        public bool CanSelect { get; private set; }

        public bool IsHeader { get; private set; }

        public bool IsEnabled => true;

        public System.Drawing.Image Image { get; private set; }

        public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

        public int ItemHeight { get; private set; }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// The one string is both Value and Description. Headers get CanSelect false, and every
        /// item is 24 high.
        /// </summary>
        public ColorSchemeItem(string value, bool isHeader)
        {
            Value = value;
            Description = value;
            ItemHeight = 24;
            Image = null;
            IsHeader = isHeader;
            CanSelect = !isHeader;
        }
    }
}
