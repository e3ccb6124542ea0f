/*
 * Script analysis for zero characters. CharCount is 0 and every per-character query throws
 * IndexOutOfRangeException, except that IsCaretStop accepts index 0, the only caret position in
 * empty text.
 */
using System;

namespace Zaldaren.Text
{
    public class EmptyScriptAnalysis : IScriptAnalysis
    {
        public int CharCount => 0;

        public bool IsWhiteSpace(int index)
        {
            throw new IndexOutOfRangeException();
        }

        public bool IsSoftBreak(int index)
        {
            throw new IndexOutOfRangeException();
        }

        public bool IsCaretStop(int index)
        {
            if (index == 0)
                return true;
            throw new IndexOutOfRangeException();
        }

        public bool IsWordStop(int index)
        {
            throw new IndexOutOfRangeException();
        }

        public bool IsWordStopSimple(int index)
        {
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Each access builds a new empty map. Both properties are virtual, so a subclass can
        /// supply real ranges.
        /// </summary>
        public virtual RangeMap<byte> BidiRanges => new RangeMap<byte>();

        public virtual RangeMap<bool> CursiveRanges => new RangeMap<bool>();

        public void Dispose()
        {
        }
    }
}
