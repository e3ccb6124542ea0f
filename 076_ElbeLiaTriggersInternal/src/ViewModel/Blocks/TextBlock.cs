/*
 * A fixed, non-interactive text block with an optional font style, drawn in the standard item
 * colors.
 */
#region

using System.Drawing;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal class TextBlock : Block
    {
        #region Properties
        public override string DisplayText { get; }
        public FontStyle FontStyle { get; }

        public override Color Color => TriggersListStyles.ItemFontColor;

        public override Color ColorSelected => TriggersListStyles.SelectedItemFontColor;
        #endregion

        #region Constructors
        /// <summary>
        /// Text and style are fixed at construction and never change afterwards.
        /// </summary>
        public TextBlock(string text, FontStyle fontStyle = FontStyle.Normal)
        {
            DisplayText = text;
            FontStyle = fontStyle;
        }
        #endregion
    }
}
