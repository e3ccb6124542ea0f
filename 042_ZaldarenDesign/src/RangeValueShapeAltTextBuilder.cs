using System.Globalization;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// Alt text of a shape that picks a value from a range (a dial, a slider): its own alt text
    /// followed by the range, said with the player's range description ("from {0}") and separator
    /// ("to {1}") strings, as in "Volume. Range 0 to 100".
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

        protected override string BuildAltTextString(IPlayerService playerService)
        {
            var frame = playerService.PlayerFrameData;
            return AppendRange(base.BuildAltTextString(playerService), frame.GetKnownString(RangeDescription), frame.GetKnownString(RangeSeparator));
        }

        protected override string BuildAltTextStringForLanguage(IPlayerService playerService, ILanguage language)
        {
            var frame = playerService.PlayerFrameData;
            return AppendRange(base.BuildAltTextStringForLanguage(playerService, language),
                frame.GetKnownStringForLanguage(language, RangeDescription), frame.GetKnownStringForLanguage(language, RangeSeparator));
        }

        private string AppendRange(string altText, string description, string separator)
        {
            string start = RangeStartValue.ToString(CultureInfo.CurrentCulture);
            string end = RangeEndValue.ToString(CultureInfo.CurrentCulture);
            string range = string.Join(" ", (description ?? string.Empty).Trim(), start, (separator ?? string.Empty).Trim(), end).Trim();
            return string.IsNullOrEmpty(altText) ? range : altText.TrimEnd() + ". " + range;
        }
    }
}
