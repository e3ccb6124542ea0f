using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text {
    public interface IWritableDocument : IDocument {
        /// <summary>
        /// Undo entries for this document are tagged with ChangeTag.
        /// </summary>
        IChangeStack<ChangeTag> ChangeStack { get; }

        void SetThemeStyle(IDynamicBlockStyle themeStyle);

        /// <summary>
        /// When the style factories are left null, the inserted content keeps the factories it
        /// already has.
        /// </summary>
        void Insert(InsertionPoint point, IContent content, ITextStyleFactory textStyleFactory = null,
            IThemeTextStyleFactory themeTextStyleFactory = null);

        void Delete(Range range);

        /// <summary>
        /// Replaces the characters in the range while leaving the existing styles in place.
        /// </summary>
        void ReplaceTextKeepStyles(Range range, string text);

        void Apply(Range range, ISpanStyle spanStyle);

        /// <summary>
        /// Gets a sequence of span style ranges which can be used to iterate
        /// over uniform styles, which never cross block boundaries.
        /// <p/>
        /// This method guarantees that at least one range is returned for
        /// any range passed in. This is the desired behavior in nearly all cases,
        /// but makes the method Document.RecalcInvalidRange consistent
        /// where it cannot be consistent with collapsed (empty) ranges in the
        /// middle of text due to overlapping boundaries.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        IEnumerable<KeyValuePair<Range, ISpanStyle>> GetSpanStyles(Range range);

        /// <summary>
        /// Gets a sequence of block style ranges which can be used to iterate
        /// over uniform styles.
        /// <p/>This method guarantees that at least one range is returned for
        /// any range passed in. This is the desired behavior in nearly all cases,
        /// but makes the method Document.RecalcInvalidRange consistent
        /// where it cannot be consistent with collapsed (empty) ranges in the
        /// middle of text due to overlapping boundaries.
        /// <p/>
        /// Note that block styles are repeated for each block break character inside a range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        IEnumerable<KeyValuePair<Range, IBlockStyle>> GetBlockStyles(Range range);

        void ResetSpanStyle(Range range, bool preserveHyperlinks = false);
        void ResetBlockStyle(Range range);
        void Apply(Range range, IBlockStyle style, RangeExpansion expansion = RangeExpansion.None);
        void ResetStyle(Range range, PreserveStyles preserveStyles = PreserveStyles.None);
        /// <summary>
        /// Applies a span style directly, beside the public Apply overload.
        /// </summary>
        void ApplyInternal(Range range, ISpanStyle spanStyle);
        void RemoveHyperlinkFormatting(Range range);
    }
}
