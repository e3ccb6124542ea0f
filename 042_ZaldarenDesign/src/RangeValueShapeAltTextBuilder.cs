using System.Globalization;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// The alt text of a shape that takes a value from a range (a dial, a slider): the shape's own
    /// alt text followed by the range, in the player's wording (the range description, then the
    /// start and end values around the separator).
    /// </summary>
    public abstract class RangeValueShapeAltTextBuilder : ShapeAltTextBuilder
    {
        protected RangeValueShapeAltTextBuilder(IAccessibleShape shape, IVariables projectVariables)
            : base(shape, projectVariables)
        {
        }

        protected abstract float RangeStartValue { get; }

        protected abstract float RangeEndValue { get; }

        protected abstract KnownPlayerString RangeDescription { get; }

        protected abstract KnownPlayerString RangeSeparator { get; }

        protected override string BuildAltTextString(IPlayerService playerService) =>
            AppendRange(base.BuildAltTextString(playerService),
                playerService?.PlayerFrameData?.GetKnownString(RangeDescription),
                playerService?.PlayerFrameData?.GetKnownString(RangeSeparator));

        protected override string BuildAltTextStringForLanguage(IPlayerService playerService, ILanguage language) =>
            AppendRange(base.BuildAltTextStringForLanguage(playerService, language),
                playerService?.PlayerFrameData?.GetKnownStringForLanguage(language, RangeDescription),
                playerService?.PlayerFrameData?.GetKnownStringForLanguage(language, RangeSeparator));

        private string AppendRange(string altText, string description, string separator)
        {
            var range = $"{description} {RangeStartValue.ToString(CultureInfo.InvariantCulture)} {separator} {RangeEndValue.ToString(CultureInfo.InvariantCulture)}".Trim();
            return string.IsNullOrEmpty(altText) ? range : altText + " " + range;
        }
    }
}
