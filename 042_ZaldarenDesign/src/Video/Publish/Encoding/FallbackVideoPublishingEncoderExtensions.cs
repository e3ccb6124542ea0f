/*
 * Fluent helper that pairs a default encoder with a fallback encoder, an error reporter and an
 * optional callback for the first failure.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.Design.Video.Publish.Encoding
{
    internal static class FallbackVideoPublishingEncoderExtensions
    {
        /// <summary>
        /// Shared no-op that stands in when no handler is given, so the built encoder always
        /// receives a non-null callback.
        /// </summary>
        private static readonly Action<VideoPublishArgs, Exception> EmptyFailureHandler = (_, _) => { };

        /// <summary>
        /// canRethrowPathTooLong defaults to false and is passed to the constructor unchanged, as
        /// are the encoders and the reporter.
        /// </summary>
        public static IVideoPublishingEncoder WithFallback(this IVideoPublishingEncoder defaultEncoder,
                                                           IVideoPublishingEncoder fallbackEncoder,
                                                           IErrorReporter errorReporter,
                                                           Action<VideoPublishArgs, Exception> onInitialFailureHandler = null,
                                                           bool canRethrowPathTooLong = false)
            => new FallbackVideoPublishingEncoder(defaultEncoder,
                                                  fallbackEncoder,
                                                  errorReporter,
                                                  onInitialFailureHandler ?? EmptyFailureHandler, canRethrowPathTooLong);
    }
}
