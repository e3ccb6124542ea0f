/*
 * Text range that calls Select on every range change, before the base class's own change handling
 * runs.
 */
using System;

namespace Zaldaren.Text
{
    public class TextSelectionRange : TextRange
    {
        public TextSelectionRange(IEditor editor, ILayout layout, Range range)
            : base(editor, layout, range)
        {
        }

        protected override void OnRangeChanged()
        {
            Select();
            base.OnRangeChanged();
        }
    }
}
