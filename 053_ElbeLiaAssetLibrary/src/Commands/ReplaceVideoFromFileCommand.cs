/*
 * Replaces a video with one chosen from a file. Executing awaits the base class's
 * replacement-video lookup. When that returns a value, the command passes it to the constructor's
 * callback tagged as a File import. It then tracks a fixed replace event with video and file
 * properties. The callback is required; a null one throws at construction.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AssetLibrary.Commands
{
    using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

    /// <summary>
    /// Command specific for Replacing an video from a file
    /// </summary>
    /// <seealso cref="Zaldaren.Design.Commands.ChangeVideoFromFileCommand"/>
    internal sealed class ReplaceVideoFromFileCommand : ChangeVideoFromFileCommand
    {
        private readonly System.Action<VideoResult, VideoImportSource> replacementVideoFunc;

        public ReplaceVideoFromFileCommand(System.Action<VideoResult, VideoImportSource> replacementVideoFunc) =>
            this.replacementVideoFunc = replacementVideoFunc ?? throw new System.ArgumentNullException(nameof(replacementVideoFunc));

        protected override async Task OnExecuteAsync(params object[] values)
        {
            var replacementVideo = await this.GetReplacementVideoAsync().ConfigureAwait(true);
            // A null result skips both the callback and the analytics event.
            if (replacementVideo != null)
            {
                this.replacementVideoFunc(replacementVideo.Value, VideoImportSource.File);
                Zaldaren.Instances.Analytics.Track("media-library-replace", new Dictionary<string, object>
                {
                        { "media-library-type", "video" },
                        { "media-library-import-source", "file" }
                });
            }
        }
    }
}
