using System;
using System.IO;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Model;

namespace Zaldaren.Design.Video.Publish.Encoding
{
    /// <summary>
    /// Encodes with the default encoder and, when that fails, reports the failure silently, tells
    /// the failure handler and encodes with the fallback encoder instead. A path that is too long
    /// fails the same way for both, so it is rethrown when the caller allows it.
    /// </summary>
    internal sealed class FallbackVideoPublishingEncoder : IVideoPublishingEncoder
    {
        private readonly IVideoPublishingEncoder defaultEncoder;
        private readonly IVideoPublishingEncoder fallbackEncoder;
        private readonly IErrorReporter errorReporter;
        private readonly Action<VideoPublishArgs, Exception> onInitialFailureHandler;
        private readonly bool canRethrowPathTooLong;

        public FallbackVideoPublishingEncoder(IVideoPublishingEncoder defaultEncoder,
                                              IVideoPublishingEncoder fallbackEncoder,
                                              IErrorReporter errorReporter,
                                              Action<VideoPublishArgs, Exception> onInitialFailureHandler,
                                              bool canRethrowPathTooLong)
        {
            this.defaultEncoder = defaultEncoder ?? throw new ArgumentNullException(nameof(defaultEncoder));
            this.fallbackEncoder = fallbackEncoder ?? throw new ArgumentNullException(nameof(fallbackEncoder));
            this.errorReporter = errorReporter;
            this.onInitialFailureHandler = onInitialFailureHandler ?? throw new ArgumentNullException(nameof(onInitialFailureHandler));
            this.canRethrowPathTooLong = canRethrowPathTooLong;
        }

        public EncodeAndSaveResults EncodeAndSave(VideoPublishArgs e)
        {
            try
            {
                return defaultEncoder.EncodeAndSave(e);
            }
            catch (PathTooLongException) when (canRethrowPathTooLong)
            {
                throw;
            }
            catch (Exception ex)
            {
                errorReporter?.SendSilentlyAsync(ex).Forget();
                onInitialFailureHandler(e, ex);
                return fallbackEncoder.EncodeAndSave(e);
            }
        }
    }
}
