/*
 * Reuses BlockView instances for text blocks that share display text and font style, so those
 * views are measured only once; views for any other block kind are created anew on each call.
 */
#nullable enable
using System.Collections.Concurrent;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.View;

static class BlockViewCache
{
    private static readonly ConcurrentDictionary<(string Text, FontStyle FontStyle), BlockView> Cache = new();

    public static BlockView Get(IBlock block)
    {
        if (block is TextBlock textBlock)
        {
            return Cache.GetOrAdd((textBlock.DisplayText, textBlock.FontStyle), (_) => new BlockView(textBlock));
        }
        else
        {
            return new BlockView(block);
        }
    }
}
