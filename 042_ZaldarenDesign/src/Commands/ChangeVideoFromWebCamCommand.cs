/*
 * Lets the user record a webcam clip and use it as the replacement video for the change-video flow
 * inherited from ChangeVideoCommand. The recording itself is delegated to the shared
 * RibbonMovieRecordCommand instance.
 */
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Threading;
using Zaldaren.Video;
using Zaldaren.Windows.Forms;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

namespace Zaldaren.Design.Commands
{
    [CommandAttribute("ChangeVideoFromWebCam")]
    public class ChangeVideoFromWebCamCommand
        : ChangeVideoCommand
    {
        public override string Text => Properties.Resources.AndRecordWebcamDotDotDot;

        protected override VideoImportSource ImportSource => VideoImportSource.Webcam;

        public ChangeVideoFromWebCamCommand():base()
        {
            Image = StockResources.GetSharedImage(StockImages.Camera_Gif_Small);
        }

#pragma warning disable VSTHRD200 // Use "Async" suffix for async methods
        /// <summary>
        /// Returns an already-completed task, so recording runs synchronously on the calling thread
        /// before the caller awaits anything.
        /// </summary>
        protected sealed override Task<VideoResult?> GetReplacementVideoAsync()
        {
            var asset = Command.GetCommand<RibbonMovieRecordCommand>().RecordWebCam();
            // A null asset means no recording was produced, so the result is null rather than a
            // VideoResult.
            return Task.FromResult<VideoResult?>(asset == null ? null : new VideoResult(asset, null)) ;
        }
#pragma warning restore VSTHRD200 // Use "Async" suffix for async methods

    }
}
