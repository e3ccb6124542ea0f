// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the analysis of a text
// that Uniscribe's ScriptBreak and ScriptItemize gave, here from the characters themselves: every
// character is a caret stop (but the second half of a surrogate pair), a word starts at a letter or digit
// after anything else, a line may break before a non-space after a space; the whole text has the base
// direction's bidi level and no cursive script.
using System;
using Zaldaren.Enums;

namespace Zaldaren.Text.Platform
{
    internal class ScriptAnalysis : IScriptAnalysis
    {
        private readonly string text;
        private readonly FlowDirection baseFlowDirection;

        public ScriptAnalysis(string text, FlowDirection baseFlowDirection)
        {
            this.text = text;
            this.baseFlowDirection = baseFlowDirection;
        }

        public int CharCount => text.Length;

        public bool IsWhiteSpace(int index)
        {
            return char.IsWhiteSpace(text[index]);
        }

        public bool IsCaretStop(int index)
        {
            return index == text.Length || !char.IsLowSurrogate(text[index]);
        }

        public bool IsWordStop(int index)
        {
            return char.IsLetterOrDigit(text[index]) && (index == 0 || !char.IsLetterOrDigit(text[index - 1]));
        }

        public bool IsWordStopSimple(int index)
        {
            return !char.IsWhiteSpace(text[index]) && (index == 0 || char.IsWhiteSpace(text[index - 1]));
        }

        public bool IsSoftBreak(int index)
        {
            return index > 0 && char.IsWhiteSpace(text[index - 1]) && !char.IsWhiteSpace(text[index]);
        }

        public RangeMap<byte> BidiRanges
        {
            get
            {
                var ranges = new RangeMap<byte>();
                ranges.Set(new Range(0, text.Length), (byte)(baseFlowDirection == FlowDirection.RightToLeft ? 1 : 0));
                return ranges;
            }
        }

        public RangeMap<bool> CursiveRanges
        {
            get
            {
                var ranges = new RangeMap<bool>();
                ranges.Set(new Range(0, text.Length), false);
                return ranges;
            }
        }

        public void Dispose()
        {
        }
    }
}
