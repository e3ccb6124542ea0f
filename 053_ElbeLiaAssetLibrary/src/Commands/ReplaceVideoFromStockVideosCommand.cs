/*
 * Replaces a video with one from the content library. It awaits the base lookup and passes a
 * non-null result to the callback, tagged as ContentLibrary. It then tracks an analytics event.
 * The event name comes from the constructor rather than being fixed, and only the callback is
 * null-checked.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AssetLibrary.Commands
{
    using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;



    /// <summary>
    /// Command specific for Replacing an video from the content library
    /// </summary>
    /// <seealso cref="Zaldaren.Design.Commands.ChangeVideoFromStockVideosCommand"/>
    internal sealed class ReplaceVideoFromStockVideosCommand : ChangeVideoFromStockVideosCommand
    {
        private readonly Action<VideoResult, VideoImportSource> replacementVideoFunc;
        private readonly string analyticsEventName;

        public ReplaceVideoFromStockVideosCommand(
            Action<VideoResult, VideoImportSource> replacementVideoFunc,
            string analyticsEventName)
        {
            this.replacementVideoFunc = replacementVideoFunc ?? throw new System.ArgumentNullException(nameof(replacementVideoFunc));
            this.analyticsEventName = analyticsEventName;
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // Resumes on the captured context, so the callback runs on the context that executed
            // the command.
            var replacementVideo = await this.GetReplacementVideoAsync().ConfigureAwait(true);
            if (replacementVideo != null)
            {
                this.replacementVideoFunc(replacementVideo.Value, VideoImportSource.ContentLibrary);
                Zaldaren.Instances.Analytics.Track(analyticsEventName, new Dictionary<string, object>
                {
                        { "media-library-type", "video" },
                        { "media-library-import-source", "content library" }
                });
            }
        }
    }
}
