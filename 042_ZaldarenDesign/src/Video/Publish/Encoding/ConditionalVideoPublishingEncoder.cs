using System;

namespace Zaldaren.Design.Video.Publish.Encoding
{
    /// <summary>
    /// Encodes with one of two encoders, chosen for each video by a condition on its publish
    /// arguments: the first when the condition holds, the second otherwise.
    /// </summary>
    internal sealed class ConditionalVideoPublishingEncoder : IVideoPublishingEncoder
    {
        private readonly Func<VideoPublishArgs, bool> checkCondition;
        private readonly IVideoPublishingEncoder trueEncoder;
        private readonly IVideoPublishingEncoder falseEncoder;

        public ConditionalVideoPublishingEncoder(Func<VideoPublishArgs, bool> checkCondition,
                                                 IVideoPublishingEncoder trueEncoder,
                                                 IVideoPublishingEncoder falseEncoder)
        {
            this.checkCondition = checkCondition ?? throw new ArgumentNullException(nameof(checkCondition));
            this.trueEncoder = trueEncoder ?? throw new ArgumentNullException(nameof(trueEncoder));
            this.falseEncoder = falseEncoder ?? throw new ArgumentNullException(nameof(falseEncoder));
        }

        public EncodeAndSaveResults EncodeAndSave(VideoPublishArgs e)
            => (checkCondition(e) ? trueEncoder : falseEncoder).EncodeAndSave(e);
    }
}
