/*
 * Splits a template string into an ordered list of blocks. A block is either a plain text run, a
 * {Tag} with no text, or a {Tag:text}. Three compiled regexes each scan the whole input, and their
 * matches are merged by start index and reduced to (type, text) pairs. The result is cached per
 * exact input string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerParser : ITriggerParser
    {
        private static readonly Regex TagWithText = new Regex(@"{([\w\(\)/=<>≠≤≥'""-]+):([\w\s\(\)/=<>≠≤≥'""-]+)}", RegexOptions.Compiled);
        private static readonly Regex TextlessTag = new Regex(@"{(\w+)}", RegexOptions.Compiled);
        /// <summary>
        /// The negative lookahead rejects any run that is followed by non-brace characters and then
        /// a closing brace, which keeps tag names and tag text out of the plain runs.
        /// </summary>
        private static readonly Regex NormalBlock = new Regex(@"([\w\s\(\)/=<>≠≤≥'""-]+)(?![^{]*})", RegexOptions.Compiled);
        private const string NormalBlockRegex = "([\\w\\s\\(\\)/=<>≠≤≥'\"-]+)(?![^{]*})";
        private const string TextlessTagRegex = "{(\\w+)}";
        private const string TagWithTextRegex = "{([\\w\\(\\)/=<>≠≤≥'\"-]+):([\\w\\s\\(\\)/=<>≠≤≥'\"-]+)}";
        private const string TextlessTagValue = null;
        /// <summary>
        /// Keyed by the exact input text; entries are never removed.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<Tuple<BlockType, string>>> cache = new Dictionary<string, IEnumerable<Tuple<BlockType, string>>>();

        public IEnumerable<Tuple<BlockType, string>> Parse(string text)
        {
            // A null text makes the dictionary lookup throw ArgumentNullException.
            if (!cache.ContainsKey(text))
            {
                var tags1 = NormalBlock.Matches(text).Cast<Match>().Select(NormalBlockFromMatch);
                var tags2 = TextlessTag.Matches(text).Cast<Match>().Select(TextlessBlockFromMatch);
                var tags3 = TagWithText.Matches(text).Cast<Match>().Select(BlockWithTextFromMatch);

                // ToList makes the lazy queries run once. Example: "Open {Door:front} now" gives
                // Normal "Open " at 0, Door with "front" at 5, and Normal " now" at 17.
                cache[text] = tags1.Concat(tags3).Concat(tags2).OrderBy(tuple => tuple.Item3).Select(tuple => Tuple.Create(tuple.Item1, tuple.Item2)).ToList();
            }

            return cache[text];          
        }

        private static Tuple<BlockType, string, int> NormalBlockFromMatch(Match match)
        {
            return Tuple.Create(BlockType.Normal, match.Value, match.Index);
        }

        private static Tuple<BlockType, string, int> TextlessBlockFromMatch(Match match)
        {
            // The tag name is parsed as a BlockType ignoring case, and the block's text is null.
            return Tuple.Create(EnumHelper.ParseIgnoreCase<BlockType>(match.Groups[1].Value), default(string), match.Index);
        }

        private static Tuple<BlockType, string, int> BlockWithTextFromMatch(Match match)
        {
            // Group 1 is the tag name, parsed as a BlockType, and group 2 is the text after the
            // colon.
            return Tuple.Create(EnumHelper.ParseIgnoreCase<BlockType>(match.Groups[1].Value),
                match.Groups[2].Value, match.Index);
        }
    }
}
