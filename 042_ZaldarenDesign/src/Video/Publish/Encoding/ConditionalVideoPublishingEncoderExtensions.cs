/*
 * Fluent helper that builds a ConditionalVideoPublishingEncoder from a predicate over the publish
 * arguments and two encoders. The constructor takes the predicate first, then the true encoder,
 * then the false one.
 */
using System;

namespace Zaldaren.Design.Video.Publish.Encoding
{
    internal static class ConditionalVideoPublishingEncoderExtensions
    {
        public static IVideoPublishingEncoder WithCondition(this IVideoPublishingEncoder trueEncoder,
                                                            IVideoPublishingEncoder falseEncoder,
                                                            Func<VideoPublishArgs, bool> checkCondition)
            => new ConditionalVideoPublishingEncoder(checkCondition, trueEncoder, falseEncoder);
    }
}
