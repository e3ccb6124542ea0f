/*
 * Records webcam video into a new, numbered file under the project's captures folder and imports
 * it. It can produce a bare asset through RecordWebCam or place clips on slides through AddVideo.
 * Both paths first reserve a fresh file path, then hand it to the recording wrapper. They import
 * only when the wrapper reports success.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Video.Design;
using Zaldaren.Windows;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.IO;
using System.Globalization;
using Zaldaren.Design.Document;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonMovieRecordCommand
        : RibbonMovieFromFileCommand
    {
        protected RibbonMovieRecordCommand() : base()
        {
            Image = StockResources.GetSharedImage(StockImages.Camera_Gif_Small);
        }
        public override string Text => Properties.Resources.AndRecordWebcamDotDotDot;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.RecordMovieToolTip;

        public IAsset? RecordWebCam()
        {
            // The path is passed by ref because the wrapper may replace it with the file it
            // actually wrote.
            var file = GetNewWebCamCaptureFilePath();

            // The asset is created only when recording succeeds, so a cancelled or failed
            // recording yields null.
            if (Zaldaren.Video.Design.Wrapper.RecordWebcam(ref file, out var encodingPackage, null))
                return Zaldaren.Design.Video.VideoImporter.AddVideoAssetCore(encodingPackage, file, null, VideoImportSource.Webcam);
            return null;
        }

        public IList<IVideoShape>? AddVideo()
        {
            return AddVideo(null);
        }

        /// <summary>
        /// Both parameters are ignored: the clip is always added as a Webcam import.
        /// </summary>
        protected override IList<IVideoShape>? AddVideo(IPlaceholder? placeHolder = null, VideoImportSource importSource = default)
        {
            var file = GetNewWebCamCaptureFilePath();

            IList<IVideoShape>? result = null;
            if (Zaldaren.Video.Design.Wrapper.RecordWebcam(ref file, out var encodingPackage, null))
                result = AddMovieClips(new[] { file }, VideoImportSource.Webcam);

            // The editing context is refreshed only when at least one clip was added and the slide
            // view is visible inside a MainFormBase.
            if (result != null
                && result.Count > 0
                && SlideView != null
                && SlideView.Visible
                && SlideView.ParentForm is MainFormBase mb)
                mb.UpdateEditingContext(true);

            return result;
        }

        public static string GetNewWebCamCaptureFilePath()
        {
            string capturesFolder = Properties.Resources.WebcamCapturesFolder;
            int n = 0;
            string snapshotFolder = System.IO.Path.Combine(ProjectFolder.Location, capturesFolder);
            string newFile;
            // The folder is created up front so that the existence checks below test real paths.
            if (!System.IO.Directory.Exists(snapshotFolder))
            {
                System.IO.Directory.CreateDirectory(snapshotFolder);
            }
            // The counter starts at 1 and increases until the name is free. For example, if
            // captures 1 and 2 exist, the result uses n = 3. The path is only chosen here; no file
            // is created.
            do
            {
                n++;
                newFile = System.IO.Path.Combine(snapshotFolder, string.Format(CultureInfo.InvariantCulture, Properties.Resources.NextCaptureFormat, n, ".wmv"));
            }
            while (System.IO.File.Exists(newFile));

            return newFile;
        }
    }
}
