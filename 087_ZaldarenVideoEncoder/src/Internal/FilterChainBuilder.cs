/*
 * Turns an ordered list of filter items into one video-filter option for a command line. Each item
 * is rendered by its own ToString, which gets the token handed on from the item before it and the
 * token it hands to the next item. The first item starts from "in" and the last ends at "out".
 */
namespace Zaldaren.Video.Encoder.Internal
{
    using System.Collections.Generic;
    using System.Text;

    internal sealed class FilterChainBuilder
    {
        private const string FilterChainStart = "in";

        private const string FilterChainEnd = "out";

        private readonly List<FilterChainItem> filterChainItems = new List<FilterChainItem>();

        public void Append(FilterChainItem filterChainItem)
        {
            // Null items are skipped without error, so every stored item can be rendered.
            if (filterChainItem is not null)
            {
                filterChainItems.Add(filterChainItem);
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            // An empty chain returns an empty string, so no -vf option is added.
            if (filterChainItems.Count > 0)
            {
                builder.Append(" -vf \"");
                var currentToken = FilterChainStart;
                var index = 0;

                foreach (var filterChainItem in filterChainItems)
                {
                    var previousToken = currentToken;
                    var nextToken = filterChainItem.FilterChainToken;
                    if (index != 0)
                    {
                        builder.Append(", ");
                    }

                    // Trace with items whose tokens are a, b, c: the first gets (in, a), the
                    // second (a, b), the last (b, out). A single item gets (in, out). The last
                    // item's own token is never used.
                    if (index == filterChainItems.Count - 1)
                    {
                        nextToken = FilterChainEnd;
                    }
                    else
                    {
                        currentToken = nextToken;
                    }

                    builder.Append(filterChainItem.ToString(previousToken, nextToken));
                    index++;
                }

                builder.Append('"');
            }

            return builder.ToString();
        }
    }
}
