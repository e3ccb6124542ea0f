/*
 * Gets a video through the base command's webcam flow and passes it to a caller-supplied callback
 * marked as a camera import, then records an analytics event. When no video comes back, neither
 * the callback nor the tracking call runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Instances = Zaldaren.Instances;

namespace ElbeLia.AssetLibrary.Commands
{
    using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

    internal sealed class ReplaceVideoFromWebCamCommand : ChangeVideoFromWebCamCommand
    {
        /// <summary>
        /// Receives the chosen video and its import source; the constructor rejects null, so it is
        /// invoked without a check.
        /// </summary>
        private readonly Action<VideoResult, VideoImportSource> replacementVideoFunc;
        private readonly string analyticsEventName;

        public ReplaceVideoFromWebCamCommand(Action<VideoResult, VideoImportSource> replacementVideoFunc, string analyticsEventName)
        {
            this.replacementVideoFunc = replacementVideoFunc ?? throw new ArgumentNullException(nameof(replacementVideoFunc));
            this.analyticsEventName = analyticsEventName;
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // ConfigureAwait(true) resumes on the captured context, so the callback and tracking
            // run back on the caller's context.
            VideoResult? replacementVideo = await GetReplacementVideoAsync()
                                           .ConfigureAwait(true);
            // perform the action
            if (replacementVideo is { } validReplacement)
            {
                // The callback runs before tracking, so if it throws, no event is recorded.
                this.replacementVideoFunc(validReplacement, VideoImportSource.Camera);

                // if the change wasn't canceled, track analytics event
                Instances.Analytics.Track(this.analyticsEventName, new Dictionary<string, object>
                {
                    ["media-library-type"] = "video",
                    ["media-library-import-source"] = "webcam",
                });
            }
        }
    }
}
