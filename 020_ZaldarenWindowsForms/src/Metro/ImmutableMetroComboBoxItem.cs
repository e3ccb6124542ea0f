/*
 * Combo-box item whose value, text, flags, image alignment and height are all fixed at
 * construction. Its image comes from an optional image container that the item owns: Dispose
 * disposes the container, so the container should not be shared with other items. Layout code can
 * ask ReservesImageSpace to keep room for an image column.
 */
using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
    internal sealed class ImmutableMetroComboBoxItem : IMetroComboBoxItem, IMetroComboBoxItemImageLayout, IDisposable
    {
        private readonly object value;
        private readonly string description;
        private readonly string warning;
        private readonly bool canSelect;
        private readonly bool isHeader;
        private readonly bool isEnabled;
        /// <summary>
        /// May be null; then Image is null and ReservesImageSpace is false.
        /// </summary>
        private readonly IImageContainer imageContainer;
        private readonly ContentAlignment imageAlignment;
        private readonly int itemHeight;

        public object Value
        {
            get
            {
                return value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }

        public string Warning
        {
            get
            {
                return warning;
            }
        }

        public bool CanSelect
        {
            get
            {
                return canSelect;
            }
        }

        public bool IsHeader
        {
            get
            {
                return isHeader;
            }
        }

        public bool IsEnabled
        {
            get {
                return isEnabled;
            }
        }

        public Image Image
        {
            get
            {
                return imageContainer?.Image;
            }
        }

        public ContentAlignment ImageAlignment
        {
            get
            {
                return imageAlignment;
            }
        }

        public int ItemHeight
        {
            get
            {
                return itemHeight;
            }
        }

        /// <summary>
        /// True whenever a container exists, even if its Image is currently null, so the image
        /// column stays in place.
        /// </summary>
        public bool ReservesImageSpace
        {
            get
            {
                return imageContainer != null;
            }
        }

        public ImmutableMetroComboBoxItem(
            object value,
            string description,
            string warning,
            bool canSelect,
            bool isHeader,
            bool isEnabled,
            IImageContainer imageContainer,
            ContentAlignment imageAlignment,
            int itemHeight)
        {
            this.value = value;
            this.description = description;
            this.warning = warning;
            this.canSelect = canSelect;
            this.isHeader = isHeader;
            this.isEnabled = isEnabled;
            this.imageContainer = imageContainer;
            this.imageAlignment = imageAlignment;
            this.itemHeight = itemHeight;
        }

        public void Dispose() {
            imageContainer?.Dispose();
        }

        /// <summary>
        /// The combo box shows Description, which can be null.
        /// </summary>
        public override string ToString() {
            return Description;
        }
    }
}
