/*
 * Holds a fixed set of paragraph formatting values (line spacing and its rule, indents, numbering
 * format, tab stops, spacing before and after, flow direction, alignment and right indent) and
 * gives them value equality. The constructor stores each argument in a readonly field and then
 * computes the hash once. GetHashCode returns that cached value, while Equals compares all eleven
 * fields, tab stops element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LineSpacingRule = Zaldaren.Enums.LineSpacingRule;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text
{
    internal sealed class BlockStyleThemeCompareProperties : IEquatable<BlockStyleThemeCompareProperties>
    {
        /// <summary>
        /// Filled once by the constructor from CalculateHashCode and never recomputed, so it
        /// reflects the field values, including the tab sequence, as they were at construction.
        /// </summary>
        private readonly int hashCode;
        private readonly LineSpacingRule lineSpacingRule;
        private readonly int lineSpacing;
        private readonly int selectionIndent;
        private readonly int selectionHangingIndent;
        private readonly NumberingFormat selectionNumberingFormat;
        /// <summary>
        /// Stored as the caller's enumerable. Equals compares it with SequenceEqual, so the same
        /// stops in a different order make two instances unequal.
        /// </summary>
        private readonly IEnumerable<float> selectionTabs;
        private readonly int selectionSpacingBefore;
        private readonly int selectionSpacingAfter;
        private readonly long selectionRightIndent;
        /// <summary>
        /// Nullable: the lifted != in Equals treats two nulls as equal and null against a value as
        /// unequal, and a null contributes 0 to the hash.
        /// </summary>
        private readonly FlowDirection? selectionRightToLeft;
        private readonly HorizontalAlignment selectionAlignment;

        public BlockStyleThemeCompareProperties(LineSpacingRule lineSpacingRule, int lineSpacing, int selectionIndent, int selectionHangingIndent, NumberingFormat selectionNumberingFormat, IEnumerable<float> selectionTabs, int selectionSpacingBefore, int selectionSpacingAfter, FlowDirection? selectionRightToLeft, HorizontalAlignment selectionAlignment, long selectionRightIndent)
        {
            this.lineSpacingRule = lineSpacingRule;
            this.lineSpacing = lineSpacing;
            this.selectionIndent = selectionIndent;
            this.selectionHangingIndent = selectionHangingIndent;
            this.selectionNumberingFormat = selectionNumberingFormat;
            this.selectionTabs = selectionTabs;
            this.selectionSpacingBefore = selectionSpacingBefore;
            this.selectionSpacingAfter = selectionSpacingAfter;
            this.selectionRightToLeft = selectionRightToLeft;
            this.selectionAlignment = selectionAlignment;
            this.selectionRightIndent = selectionRightIndent;

            // Has to stay after every assignment, because CalculateHashCode reads the fields; run
            // earlier, it would hash default values that Equals would then contradict.
            hashCode = CalculateHashCode();
        }

        public LineSpacingRule LineSpacingRule
        {
            get { return lineSpacingRule; }
        }

        public int LineSpacing
        {
            get { return lineSpacing; }
        }

        public int SelectionIndent
        {
            get { return selectionIndent; }
        }

        public int SelectionHangingIndent
        {
            get { return selectionHangingIndent; }
        }

        public NumberingFormat SelectionNumberingFormat
        {
            get { return selectionNumberingFormat; }
        }

        public IEnumerable<float> SelectionTabs
        {
            get { return selectionTabs; }
        }

        public int SelectionSpacingBefore
        {
            get { return selectionSpacingBefore; }
        }

        public int SelectionSpacingAfter
        {
            get { return selectionSpacingAfter; }
        }

        public FlowDirection? SelectionRightToLeft
        {
            get { return selectionRightToLeft; }
        }

        public HorizontalAlignment SelectionAlignment
        {
            get { return selectionAlignment; }
        }

        public long SelectionRightIndent
        {
            get { return selectionRightIndent; }
        }

        #region Equality Members

        /// <summary>
        /// Throws on a null argument because other is dereferenced directly. SelectionRightIndent
        /// is compared here as well as mixed into the hash, so equal instances share a hash code.
        /// </summary>
        public bool Equals(BlockStyleThemeCompareProperties other)
        {
            if (lineSpacingRule != other.lineSpacingRule)
            {
                return false;
            }

            if (selectionIndent != other.selectionIndent)
            {
                return false;
            }

            if (lineSpacing != other.lineSpacing)
            {
                return false;
            }

            if (selectionHangingIndent != other.selectionHangingIndent)
            {
                return false;
            }

            if (!selectionNumberingFormat.Equals(other.selectionNumberingFormat))
            {
                return false;
            }

            if (!selectionTabs.SequenceEqual(other.selectionTabs))
            {
                return false;
            }

            if (selectionSpacingBefore != other.selectionSpacingBefore)
            {
                return false;
            }

            if (selectionRightToLeft != other.selectionRightToLeft)
            {
                return false;
            }

            if (selectionSpacingAfter != other.selectionSpacingAfter)
            {
                return false;
            }

            if (selectionAlignment != other.selectionAlignment)
            {
                return false;
            }

            if (selectionRightIndent != other.selectionRightIndent)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            // The is test returns false for null or another type, so this overload answers false
            // instead of reaching the typed Equals, which throws on null.
            return obj is BlockStyleThemeCompareProperties && Equals((BlockStyleThemeCompareProperties)obj);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        private int CalculateHashCode()
        {
            // Folds the fields in the same order Equals checks them: multiply the running value by
            // 397 and XOR in the next field. For example, rule 1, indent 0 and line spacing 2 give
            // 1*397^0 = 397, then 397*397^2 = 157609^2 = 157611. Overflow wraps in the default
            // unchecked context. The long right indent is cast to int, keeping only its low 32
            // bits, while Equals still compares the full long.
            return ((((((((((int)lineSpacingRule * 397 ^ selectionIndent) * 397 ^ lineSpacing) * 397 ^ selectionHangingIndent) * 397
                                ^ selectionNumberingFormat.GetHashCode()) * 397 ^ (selectionTabs != null ? selectionTabs.GetSequenceHashCode() : 0)) * 397 ^ selectionSpacingBefore) * 397 ^ selectionRightToLeft.GetHashCode()) * 397 ^ selectionSpacingAfter) * 397 ^ (int)selectionAlignment) * 397 ^ (int)selectionRightIndent;
        }

        public static bool operator ==(BlockStyleThemeCompareProperties left, BlockStyleThemeCompareProperties right)
        {
            // Equals here resolves to the static object.Equals, which returns true for the same
            // reference or two nulls and false when only one side is null before calling the
            // override, so == never dereferences null.
            return Equals(left, right);
        }

        public static bool operator !=(BlockStyleThemeCompareProperties left, BlockStyleThemeCompareProperties right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
