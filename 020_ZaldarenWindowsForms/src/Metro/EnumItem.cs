/*
 * Wraps a value as a combo-box item that is never a header and carries no image, with display text
 * taken from a supplied description or, for enum values with none, from the enum's localized
 * description. The enabled flag given at construction drives both CanSelect and IsEnabled, and
 * every item is 24 pixels high.
 */
using System;
using System.Drawing;

using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms.Metro
{
    public sealed class EnumItem : IMetroComboBoxItem
    {
        public string Description {get; private set;}

        public string Warning { get; private set; }

        public object Value { get; private set; }

        private readonly bool isEnabled;

        public bool CanSelect
        {
            get
            {
                return isEnabled;
            }
        }

        public bool IsHeader 
        {
            get
            {
                return false;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
        }

        #region Images

        public Image Image
        {
            get
            {
                return null;
            }
        }

        private ContentAlignment imageAlignment = ContentAlignment.MiddleLeft;

        public ContentAlignment ImageAlignment
        {
            get
            {
                return imageAlignment;
            }
            private set
            {
                imageAlignment = value;
            }
        }
        #endregion

        /// <summary>
        /// The string is passed as both value and description to the object overload; since a
        /// string is not an Enum, it becomes the description unchanged, and a null string gives an
        /// empty description.
        /// </summary>
        public EnumItem(string value, bool isEnabled = true)
            : this(value, value, isEnabled)
        {
        }

        public EnumItem(object enumValue, string description = null, bool isEnabled = true)
        {
            Value = enumValue;
            Description = GetLocalizedDescription(enumValue, description);
            this.isEnabled = isEnabled;

            ItemHeight = 24;
        }

        public int ItemHeight
        {
            get;
            private set;
        }

        /// <summary>
        /// For an Enum, a non-empty description wins and otherwise the enum's localized description
        /// is used; for any other value the description is used as is, with null turned into an
        /// empty string.
        /// </summary>
        private static String GetLocalizedDescription(object value, string description)
        {
            var enumValue = value as Enum;
            if (enumValue != null)
            {
                return !string.IsNullOrEmpty(description) ? description : enumValue.GetLocalizedDescription();
            }

            return description ?? string.Empty;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
