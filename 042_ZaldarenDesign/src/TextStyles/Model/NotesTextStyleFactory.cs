/*
 * Resolves style references and the hyperlink style against a given style collection, or else
 * against the project's current notes styles.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.TextStyles.Model
{
    internal sealed class NotesTextStyleFactory : ITextStyleFactory
    {
        private readonly ITextStyles textStyles;

        /// <summary>
        /// Leaves textStyles null, so each lookup uses the notes styles the project holds at call
        /// time and returns null when there are none.
        /// </summary>
        public NotesTextStyleFactory()
        {
        }

        public NotesTextStyleFactory(ITextStyles textStyles)
        {
            this.textStyles = textStyles;
        }

        public ITextStyle GetTextStyle(ITextStyleRef styleRef)
        {
            return textStyles != null ? textStyles.GetTextStyle(styleRef) : ProjectProvider.CurrentNotesTextStyles?.GetTextStyle(styleRef);
        }

        public ITextStyle GetHyperlinkTextStyle()
        {
            return textStyles != null ? textStyles.HyperlinkStyle : ProjectProvider.CurrentNotesTextStyles?.HyperlinkStyle;
        }
    }
}
