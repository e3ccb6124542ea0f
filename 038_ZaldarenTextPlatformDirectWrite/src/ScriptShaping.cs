/*
 * Shapes one run of characters into glyphs with a DirectWrite font face and tracks which glyphs
 * came out as glyph 0, so a caller can split the run for font fallback. The constructor gets
 * glyphs and shaping properties and writes them into room reserved with TempAllocate. It commits
 * at once when nothing is missing; otherwise the caller can inspect the missing runs and call
 * Commit later. Commit allocates the glyph slots and builds the glyph-to-character map, reporting
 * out-of-range writes once per distinct case. SubArray and its enumerator give a fixed-length
 * window over part of an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Zaldaren.Instances;
using SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class ScriptShaping : GlyphDataRange
    {
        /// <summary>
        /// Shared by every instance. It records each distinct glyph-index overflow (index, map
        /// length, and hashes of the font and character text), so the same failure is reported only
        /// once per process.
        /// </summary>
        private static readonly HashSet<(int glyphIndex, int count, int hashLayoutFont, int hashChars)> GlyphIndexErrorHistory = new HashSet<(int glyphIndex, int count, int hashLayoutFont, int hashChars)>();

        [Serializable]
        private class GlyphIndexException : Exception
        {
            private readonly int glyphIndex;

            private readonly int count;

            private readonly string layoutFont;

            private readonly string chars;

            public GlyphIndexException(int glyphIndex, int count, string layoutFont, string chars)
            {
                this.glyphIndex = glyphIndex;
                this.count = count;
                this.layoutFont = layoutFont;
                this.chars = chars;
            }

            /// <summary>
            /// The message carries the glyph index, the map length it overflowed, the font text and
            /// the characters, each on its own line.
            /// </summary>
            public override string Message => string.Format("Unexpected glyphIndex when rendering text:\r\nGlyphIndex: {0}\r\nCount: {1}\r\nLayoutFont: {2}\r\nChars:\r\n{3}", glyphIndex, count, layoutFont, chars);
        }

        /// <summary>
        /// False when GetGlyphs fails; beginIndex then stays 0 and both missing-glyph properties
        /// report true.
        /// </summary>
        private readonly bool scriptSupported;

        private readonly int glyphCount;

        private readonly GlyphData glyphData;

        /// <summary>
        /// Start of this run's glyphs inside the shared glyph data, as returned by TempAllocate.
        /// </summary>
        private readonly int beginIndex;

        private readonly LayoutFont layoutFont;

        /// <summary>
        /// An unsupported script counts as missing, and a non-visual run never does. Otherwise this
        /// is true when any glyph in the slice [beginIndex, beginIndex + glyphCount) is glyph 0.
        /// </summary>
        public bool HasMissingGlyphs
        {
            get
            {
                if (scriptSupported)
                {
                    if (Chars.Visual)
                    {
                        return ((IEnumerable<short>)glyphData.Glyphs).Skip(beginIndex).Take(glyphCount).Any(GlyphIsMissing);
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same cases as HasMissingGlyphs, but every glyph must be 0. An empty visual run yields
        /// true, because All holds on no elements.
        /// </summary>
        public bool AllGlyphsMissing
        {
            get
            {
                if (scriptSupported)
                {
                    if (Chars.Visual)
                    {
                        return ((IEnumerable<short>)glyphData.Glyphs).Skip(beginIndex).Take(glyphCount).All(GlyphIsMissing);
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Set only by Commit; a run with missing glyphs stays uncommitted until a caller commits
        /// it.
        /// </summary>
        public bool IsCommitted { get; private set; }

        public int FirstMissingGlyphIndex => NextMissingGlyphIndex(0);

        private CharDataRange Chars { get; }

        /// <summary>
        /// Attach links this range to glyphData before the glyphs and props are written into the
        /// slice that TempAllocate returns. When GetGlyphs fails, the constructor returns early
        /// with nothing stored. A run with no missing glyph commits immediately, so only runs
        /// needing fallback are left uncommitted.
        /// </summary>
        public ScriptShaping(LayoutFont layoutFont, GlyphData glyphData, CharDataRange chars, LayoutSpanStyle style)
        {
            this.glyphData = glyphData;
            this.layoutFont = layoutFont;
            scriptSupported = true;
            Chars = chars;
            Attach(glyphData);
            if (!Chars.GetGlyphs(layoutFont.FontFace, style, out short[] glyphIn, out ShapingGlyphProperties[] props, out glyphCount))
            {
                scriptSupported = false;
                return;
            }
            beginIndex = TempAllocate(glyphCount);
            SetGlyphs(glyphIn, glyphCount);
            SetProps(props, glyphCount);
            if (!HasMissingGlyphs)
            {
                Commit();
            }
        }
        
        /// <summary>
        /// Returns the first index at or after startIndex whose glyph is not 0, or glyphCount when
        /// all remaining glyphs are missing. For example, glyphs [0,0,9] scanned from 0 give 2.
        /// </summary>
        public int NextValidGlyphIndex(int startIndex)
        {
            int result;
            for (result = startIndex; result < glyphCount && GlyphIsMissing(Glyphs[result]); result++)
            {
            }
            return result;
        }

        /// <summary>
        /// Mirror of NextValidGlyphIndex: the first glyph 0 at or after startIndex, or glyphCount
        /// when there is none.
        /// </summary>
        public int NextMissingGlyphIndex(int startIndex)
        {
            int result;
            for (result = startIndex; result < glyphCount && !GlyphIsMissing(Glyphs[result]); result++)
            {
            }
            return result;
        }

        /// <summary>
        /// Allocates the run's glyph slots, marks the run committed, then fills ToCharIndex for
        /// each glyph from the character-to-glyph map.
        /// </summary>
        public void Commit()
        {
            Allocate(glyphCount);
            IsCommitted = true;
            SetCharIndexMap();
        }

        /// <summary>
        /// Produces character lengths that alternate between runs of valid and missing glyphs; a
        /// leading valid piece is added only when the first missing glyph lies past character 0.
        /// For example, with glyphs [5,0,0,7], a Count of 4 and SafeToCharIndex giving i for glyph
        /// i, the list is [1,2,1]. Returns null when fewer than two pieces result or when a
        /// boundary fails to advance.
        /// </summary>
        public IList<int> SplitIntoFallbackLengths()
        {
            IList<int> list = new List<int>();
            int glyphIndex = FirstMissingGlyphIndex;
            int charIndex = SafeToCharIndex(glyphIndex, Chars);
            if (charIndex > 0)
            {
                list.Add(charIndex);
            }
            var previousCharIndex = charIndex;
            while (glyphIndex < Count)
            {
                // Starts after glyphIndex, which is already known to be missing.
                glyphIndex = NextValidGlyphIndex(glyphIndex + 1);
                charIndex = SafeToCharIndex(glyphIndex, Chars);
                // An equal or smaller character position means two glyph boundaries map to the
                // same character, so no split with positive lengths exists.
                if (previousCharIndex >= charIndex)
                {
                    return null;
                }
                list.Add(charIndex - previousCharIndex);
                previousCharIndex = charIndex;
                // Once a valid run reaches the end there is no missing run left to measure.
                if (glyphIndex == Count)
                {
                    break;
                }
                glyphIndex = NextMissingGlyphIndex(glyphIndex + 1);
                charIndex = SafeToCharIndex(glyphIndex, Chars);
                if (previousCharIndex >= charIndex)
                {
                    return null;
                }
                list.Add(charIndex - previousCharIndex);
                previousCharIndex = charIndex;
            }
            // Fewer than two pieces give the caller nothing to split.
            if (list.Count < 2)
            {
                return null;
            }
            return list;
        }

        /// <summary>
        /// Writes one ToCharIndex entry. An index past the map does not throw: it is reported in
        /// the background once per key, and the method yields false.
        /// </summary>
        private bool SetCharIndex(int glyphIndex, int charIndex)
        {
            var toCharIndex = ToCharIndex;
            if (glyphIndex < toCharIndex.Count)
            {
                toCharIndex[glyphIndex] = charIndex;
                return true;
            }
            var layoutFontText = $"{layoutFont}";
            var charsText = $"{String.Join("", Chars.CharsAsArray)}";
            var errorKey = (glyphIndex, toCharIndex.Count, layoutFontText.GetHashCode(), charsText.GetHashCode());
            if (GlyphIndexErrorHistory.Contains(errorKey))
            {
                return false;
            }
            GlyphIndexErrorHistory.Add(errorKey);
            var exception = new GlyphIndexException(
                glyphIndex,
                toCharIndex.Count,
                layoutFontText,
                charsText);
            ErrorReporter.SendSilentlyAsync(exception).Forget();
            return false;
        }

        /// <summary>
        /// The false result of SetCharIndex is ignored here, so a glyph past the map simply gets no
        /// entry written.
        /// </summary>
        private void SetCharIndexMap()
        {
            for (int i = 0; i < glyphCount; i++)
            {
                int charIndex = CalcToCharIndex(i);
                SetCharIndex(i, charIndex);
            }
        }

        /// <summary>
        /// Maps a glyph to the character whose cluster it falls in, using Chars.ToGlyphIndex, which
        /// gives the glyph position of each character.
        /// </summary>
        private int CalcToCharIndex(int glyphIndex)
        {
            if (Chars.Count == 0)
            {
                return 0;
            }
            // glyphCount is the end position, and it maps to one past the last character.
            if (glyphIndex == glyphCount)
            {
                return Chars.Count;
            }
            // A ToGlyphIndex that decreases from the first to the last character marks reversed
            // order, so the scan flips its comparison to keep going while the character's glyph is
            // above glyphIndex.
            Func<int, int, bool> func = Chars.ToGlyphIndex[Chars.Count - 1] < Chars.ToGlyphIndex[0] ? (Func<int, int, bool>)((int left, int right) => left > right) : (left, right) => left < right;
            int i;
            for (i = 0; i < Chars.Count && func(Chars.ToGlyphIndex[i], glyphIndex); i++)
            {
            }
            // Ascending example, ToGlyphIndex [0,2,2,3]: glyph 1 stops at i=1 because 2 is not
            // below 1, and since 1 < 2 the result is 0. Glyph 2 also stops at i=1 and returns 1,
            // and glyph 3 returns 3.
            if (i < Chars.Count && glyphIndex >= Chars.ToGlyphIndex[i])
            {
                return i;
            }
            return i - 1;
        }

        /// <summary>
        /// Glyph id 0 is the font's .notdef glyph, which a font shows for characters it has no
        /// glyph for.
        /// </summary>
        private static bool GlyphIsMissing(short glyphIndex)
        {
            return glyphIndex == 0;
        }
    }

    /// <summary>
    /// Fixed-length view onto original[offset, offset + length). Writes go straight into the shared
    /// array, and only ToArray copies the elements out.
    /// </summary>
    internal sealed class SubArray<T> : IReadOnlyList<T>
    {
        public int Length { get; }

        public int Count => Length;

        public T this[int index]
        {
            get
            {
                return original[offset + index];
            }
            set
            {
                if (index >= Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }
                original[offset + index] = value;
            }
        }

        private readonly T[] original;

        private readonly int offset;

        public SubArray(T[] original, int offset, int length)
        {
            // Rejects a window that starts before 0, has a negative length or runs past the array
            // end.
            if (offset < 0 || length < 0 || offset + length > original.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            this.original = original;
            this.offset = offset;
            Length = length;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new SubArrayEnumerator<T>(this);
        }

        public T[] ToArray()
        {
            var array = new T[Length];
            System.Array.Copy(original, offset, array, 0, Length);
            return array;
        }
    }


    /// <summary>
    /// Starts before the first element at index -1. Current throws until MoveNext has returned true
    /// and again once it returns false, and any use other than Dispose after disposal throws
    /// ObjectDisposedException.
    /// </summary>
    internal sealed class SubArrayEnumerator<TSubArray> : IEnumerator<TSubArray>
    {
        private bool disposed;

        private readonly SubArray<TSubArray> subArray;
        public TSubArray Current
        {
            get
            {
                ThrowIfDisposed();
                if (currIndex < 0 || currIndex >= subArray.Length)
                {
                    throw new InvalidOperationException();
                }
                return subArray[currIndex];
            }
        }

        object System.Collections.IEnumerator.Current => Current;

        public SubArrayEnumerator(SubArray<TSubArray> subArray)
        {
            this.subArray = subArray;
        }

        private int currIndex = -1;

        public void Dispose()
        {
            disposed = true;
        }

        public bool MoveNext()
        {
            ThrowIfDisposed();
            currIndex++;
            return currIndex < subArray.Length;
        }

        public void Reset()
        {
            ThrowIfDisposed();
            currIndex = -1;
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException($"{nameof(SubArrayEnumerator<TSubArray>)} is disposed");
            }
        }
    }
}
