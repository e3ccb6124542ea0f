/*
 * Answers missing-glyph queries over a run of count glyphs. It uses the per-index GlyphIsMissing
 * test, the cached firstMissingGlyph index and a scriptSupported flag; when that flag is false,
 * the whole run counts as missing. Commit allocates storage for count entries and records that
 * this was done. Scans never read at or past count, and disposal releases only the counted font
 * reference.
 */
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
#pragma warning disable CA1063 // Implement IDisposable Correctly
using System;
using System.Drawing.Text;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Zaldaren.Text;

namespace Zaldaren.Text.Platform {
    unsafe internal partial class ScriptShaping : GlyphDataRange, IDisposable {
        private readonly CountedReference<LayoutFont> font;
        private bool scriptSupported;
        private bool isCommitted;
        /// <summary>
        /// Upper bound for every scan; valid indexes run from 0 to count - 1.
        /// </summary>
        private int count;

        /// <summary>
        /// HasMissingGlyphs treats any value below count as a missing glyph inside the run.
        /// </summary>
        private int firstMissingGlyph;

        public bool IsCommitted {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return isCommitted;
            }
        }

        public void Commit() {
            // Allocation happens before the flag is set, so IsCommitted stays false if Allocate
            // throws.
            this.Allocate(count);
            this.isCommitted = true;
        }

        /// <summary>
        /// Returns the first missing index at or after i, or count when none remains, and returns
        /// an i at or past count unchanged. For example, with count 5 and glyphs 2 and 3 missing,
        /// NextMissingGlyph(0) is 2.
        /// </summary>
        public int NextMissingGlyph(int i) {
            if (i < count) {
                while (!GlyphIsMissing(i)) {
                    i = i + 1;
                    if (i >= count) {
                        break;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Mirror of NextMissingGlyph: with the same run, NextValidGlyph(2) is 4 and
        /// NextValidGlyph(4) stays 4.
        /// </summary>
        public int NextValidGlyph(int i) {
            if (i < count) {
                while (GlyphIsMissing(i)) {
                    i = i + 1;
                    if (i >= count) {
                        break;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Gets index of first missing glyph.
        /// </summary>
        /// <value>
        /// The first missing glyph.
        /// </value>
        public int FirstMissingGlyph {
            get {
                return firstMissingGlyph;
            }
        }

        /// <summary>
        /// Gets whether or not any missing glyphs is present.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has missing glyphs]; otherwise, <c>false</c>.
        /// </value>
        public bool HasMissingGlyphs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // An unsupported script counts as missing even when firstMissingGlyph equals
                // count.
                return scriptSupported == false || firstMissingGlyph < count;
            }
        }

        /// <summary>
        /// Gets whether or not all glyphs in this range is missing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [all missing]; otherwise, <c>false</c>.
        /// </value>
        public bool AllMissing {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                if (scriptSupported == false) {
                    return true;
                }
                // A run is scanned only when its first missing index is 0; any other value falls
                // through to false.
                if (firstMissingGlyph == 0) {
                    var i = 0;
                    if (i < count) {
                        while (GlyphIsMissing(i)) {
                            i = i + 1;
                            if (i >= count) {
                                break;
                            }
                        }
                    }
                    // Reaching count means every glyph from 0 onward was missing, and an empty run
                    // with count 0 also returns true here.
                    if (i == count) {
                        return true;
                    }
                }
                return false;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing) {
            // The font reference is released only on explicit disposal, not on a call with false.
            if (disposing) {
                font.Dispose();
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
#pragma warning restore CA1063 // Implement IDisposable Correctly
