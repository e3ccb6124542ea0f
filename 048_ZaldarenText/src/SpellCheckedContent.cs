/*
 * Wraps content so each of its blocks comes back as a SpellCheckedBlock that shares the same
 * result map and suppress range.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;

namespace Zaldaren.Text {
    public class SpellCheckedContent : ContentWrapper {
        private readonly RangeMap<SpellCheckResult> results;
        private readonly Range suppressRange;

        public SpellCheckedContent(IContent inner, RangeMap<SpellCheckResult> results, Range suppressRange)
            : base(inner) {
            this.results = results;
            this.suppressRange = suppressRange;
        }

        /// <summary>
        /// Virtual factory so subclasses can supply their own block wrapper.
        /// </summary>
        protected virtual IBlock GetBlock(IBlock inner, RangeMap<SpellCheckResult> results, Range suppressRange, int offset) {
            return new SpellCheckedBlock(inner, results, suppressRange, offset);
        }

        public override IEnumerable<IBlock> Blocks {
            get {
                // Key.Begin is the block's document offset, which lets block-local spans be
                // matched to document-wide results. New wrappers are built on every enumeration.
                return base.Blocks.WithRanges(false).Select(p => GetBlock(p.Value, results, suppressRange, p.Key.Begin));
            }
        }
    }
}
