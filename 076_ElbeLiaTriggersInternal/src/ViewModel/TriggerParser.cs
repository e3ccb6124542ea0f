/*
 * Splits trigger display text into ordered blocks. Plain text outside braces becomes Normal
 * blocks. A "{Name:text}" tag becomes a block of the type named before the colon, carrying the
 * text after it, and a "{Name}" tag carries null text. Each of the three regexes finds its own
 * kind, and the results are merged by match position. Results are cached per input string, and the
 * same list is returned on repeat calls.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System;
using Zaldaren;
using Zaldaren.Design.Triggers;


namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerParser : ITriggerParser
    {
        public IEnumerable<Tuple<BlockType, string>> Parse(string text)
        {
            if (!this.cache.TryGetValue(text, out IEnumerable<Tuple<BlockType, string>> value))
            {
                var normalBlocks = NormalBlock.Matches(text).Cast<Match>().Select(NormalBlockFromMatch);
                var textlessTags = TextlessTag.Matches(text).Cast<Match>().Select(TextlessBlockFromMatch);
                var blocksWithText = TagWithText.Matches(text).Cast<Match>().Select(BlockWithTextFromMatch);
                // Sorting by match index restores source order: "Go {X:y} now" yields Normal "Go
                // ", then the type parsed from X with "y", then Normal " now".
                value = normalBlocks.Concat(blocksWithText).Concat(textlessTags).OrderBy(tuple => tuple.Item3).Select(tuple => Tuple.Create(tuple.Item1, tuple.Item2)).ToList();
                this.cache[text] = value;
            }
            return value;
        }

        private static Tuple<BlockType, string, int> NormalBlockFromMatch(Match match) => Tuple.Create(BlockType.Normal, match.Value, match.Index);

        private static Tuple<BlockType, string, int> TextlessBlockFromMatch(Match match) => Tuple.Create(EnumHelper.ParseIgnoreCase<BlockType>(match.Groups[1].Value), TextlessTagValue, match.Index);

        private static Tuple<BlockType, string, int> BlockWithTextFromMatch(Match match) => Tuple.Create(EnumHelper.ParseIgnoreCase<BlockType>(match.Groups[1].Value), match.Groups[2].Value, match.Index);

        /// <summary>
        /// The name group is greedy and may contain colons, so "{A:b:c}" splits at the last colon
        /// into "A:b" and "c".
        /// </summary>
        private static readonly Regex TagWithText = new Regex($"{{([^}}]+):([^}}]+)}}", RegexOptions.Compiled);
        private static readonly Regex TextlessTag = new Regex($"{{([^:}}]+)}}", RegexOptions.Compiled);
        private static readonly Regex NormalBlock = new Regex($"([^{{}}]+)(?![^{{]*}})", RegexOptions.Compiled);

        private const string NormalBlockRegex = @"([^{}]+)(?![^{]*})";
        private const string TextlessTagRegex = @"{([^:}]+)}";
        private const string TagWithTextRegex = @"{([^}]+):([^}]+)}";

        private const string TextlessTagValue = null;
        private readonly Dictionary<string, IEnumerable<Tuple<BlockType, string>>> cache = new Dictionary<string, IEnumerable<Tuple<BlockType, string>>>();
    }
}
