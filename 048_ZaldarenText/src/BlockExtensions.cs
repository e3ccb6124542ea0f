/*
 * Numbers list blocks in document order. Numbered walks the blocks once and keeps, for each indent
 * level, the last number given there and its list style. It also keeps one list start shared
 * across all levels. It yields each block with its number, using 0 for non-empty blocks that are
 * not numbered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
    public static class BlockExtensions
    {
        /// <summary>
        ///     Determines whether the specified block is empty.
        /// </summary>
        /// <param name="block">The block.</param>
        public static bool IsEmpty(this IBlock block) => block.Length == 0 || block.CharAt(0) == '\n';

        /// <summary>
        ///     Generates sequence of numbers for numbered blocks.
        /// </summary>
        /// <param name="blocks">Sequence of blocks.</param>
        public static IEnumerable<KeyValuePair<int, IBlock>> Numbered(this IEnumerable<IBlock> blocks)
        {
            // Maps an indent level to the last number used there and the list style it came from.
            // A null style marks a break in the list.
            var indentMap = new Dictionary<int, KeyValuePair<int, IListStyle>>();
            var maxIndentLevel = 0;
            var currentListStart = 0;

            foreach (var block in blocks)
            {
                var style = block.Style;
                var listStyle = style.ListStyle;

                var currentIndentLevel = style.IndentLevel.GetValueOrDefault();
                maxIndentLevel = Math.Max(maxIndentLevel, currentIndentLevel);

                // Drops every deeper level seen so far, so nested lists restart at 1 after
                // returning to an outer level. For example, numbered levels 0, 1, 1, 0, 1 give the
                // last block 1.
                foreach (var i in Enumerable.Range(currentIndentLevel + 1, maxIndentLevel - currentIndentLevel))
                {
                    indentMap.Remove(i);
                }

                if (!block.IsEmpty())
                {
                    if (listStyle?.IsNumbered == true)
                    {
                        var prevNumber = 0;

                        if (indentMap.TryGetValue(currentIndentLevel, out var prev))
                        {
                            var prevListStyle = prev.Value;

                            // Continues from the previous number only when the level held a break
                            // or a list of the same type and format. Otherwise numbering restarts
                            // at 1.
                            if (prevListStyle == null ||
                                listStyle.ListType == prevListStyle.ListType &&
                                listStyle.ListTypeFormat == prevListStyle.ListTypeFormat)
                            {
                                prevNumber = prev.Key;
                            }
                        }

                        var number = prevNumber + 1;

                        var start = listStyle.Start ?? 0;
                        // A non-zero Start that differs from the remembered start resets the
                        // number, while a repeated Start continues the count. For example, three
                        // blocks with Start 5 give 5, 6 and 7.
                        var n = start != currentListStart && start != 0 ? start : number;
                        currentListStart = currentListStart != 0 && start == 0 ? currentListStart : start;
                        indentMap[currentIndentLevel] = new KeyValuePair<int, IListStyle>(n, listStyle);
                    }
                    else
                    {
                        currentListStart = 0;
                        indentMap[currentIndentLevel] = new KeyValuePair<int, IListStyle>(0, null);
                    }

                    yield return new KeyValuePair<int, IBlock>(indentMap[currentIndentLevel].Key, block);
                }
                else
                {
                    if (!indentMap.ContainsKey(currentIndentLevel))
                    {
                        indentMap[currentIndentLevel] = new KeyValuePair<int, IListStyle>(0, null);
                    }

                    if (listStyle?.IsNumbered == true)
                    {
                        if (listStyle.Start != null &&
                            listStyle.Start != 0 &&
                            listStyle.Start != currentListStart)
                        {
                            // Prepares the level so that the next numbered block continues at
                            // Start.
                            indentMap[currentIndentLevel] =
                                new KeyValuePair<int, IListStyle>(listStyle.Start.Value - 1, listStyle);
                            currentListStart = listStyle.Start.Value;
                        }
                    }

                    // Empty blocks do not advance the count; they report the number the next item
                    // would get, e.g. 3 after a stored entry of 2.
                    yield return new KeyValuePair<int, IBlock>(indentMap[currentIndentLevel].Key + 1, block);
                }
            }
        }
    }
}
