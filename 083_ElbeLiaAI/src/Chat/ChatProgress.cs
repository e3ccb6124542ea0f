using System.Collections.Concurrent;
using Zaldaren.ThreeSixty.Model.AI;
using System.Threading;
using System.Threading.Channels;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat;

/// <summary>
/// A thread-safe, asynchronous progress reporter and enumerable that delivers
/// <see cref="ChatCompletionChunk"/> items to a subscriber via <see cref="IAsyncEnumerable{T}"/>.
/// Reports may be pushed from any thread; the consumer awaits <see cref="GetAsyncEnumerator"/> while the
/// provider or agent loop continues to run.
/// </summary>
internal sealed class ChatProgress : IProgress<ChatCompletionChunk>, IAsyncEnumerable<ChatCompletionChunk>
{
    /// <summary>
    /// Unbounded, so Report never blocks or drops an item; a slow consumer lets chunks pile up in
    /// memory instead.
    /// </summary>
    private readonly Channel<ChatCompletionChunk> channel = Channel.CreateUnbounded<ChatCompletionChunk>();

    public ChatProgress(CancellationToken token = default)
    {
        // when the token is canceled, just close the channel so the subscriber’s await foreach finishes naturally
        token.Register(() =>
        {
            // TryComplete rather than Complete, because the token may fire after Complete was
            // already called and a second completion must not throw.
            channel.Writer.TryComplete();
        });
    }

    /// <summary>
    /// One channel, so a second enumeration would split the chunks between readers rather than
    /// replay them.
    /// </summary>
    public async IAsyncEnumerator<ChatCompletionChunk> GetAsyncEnumerator(CancellationToken cancellationToken = default)
    {
        // once someone cancels the channel writer, this loop will complete
        while (await channel.Reader.WaitToReadAsync(cancellationToken)
                           .ConfigureAwait(continueOnCapturedContext: false)
               && channel.Reader.TryRead(out var item))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Once the writer is completed, TryWrite returns false and late reports are silently
    /// discarded.
    /// </summary>
    public void Report(ChatCompletionChunk value) => channel.Writer.TryWrite(value);

    public void Complete() => channel.Writer.TryComplete();
}
