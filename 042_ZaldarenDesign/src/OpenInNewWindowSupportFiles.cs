using System.Collections;
using System.IO;
using Zaldaren.Design.Publish;
using Zaldaren.Player;
using Zaldaren.Web;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    /// <summary>
    /// Copies the helper pages and scripts that let Flash content and the video player open in a
    /// separate window into the published content folder.
    /// </summary>
    public static class OpenInNewWindowSupportFiles
    {
        private const string OpenSwfNewWindowHtmlFileName = "swf.html";

        public static void PublishSwfFiles(IPlayerService playerService)
        {

            // Copying is skipped when the page already exists, so an existing file is never
            // overwritten and is not registered again.
            if ( File.Exists(Path.Combine(playerService.ContentFolder, OpenSwfNewWindowHtmlFileName)))
            {
                return;
            }

            // This copy has no overwrite flag, so it throws if the file appears between the check
            // and the copy.
            File.Copy(Path.Combine(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.LocalContentDirectory, OpenSwfNewWindowHtmlFileName), Path.Combine(playerService.ContentFolder, OpenSwfNewWindowHtmlFileName));
            playerService.AddFile(Path.Combine(playerService.ContentFolder, OpenSwfNewWindowHtmlFileName));
        }

        private const string VideoPlayerSwf = "VideoPlayer.swf";
        private const string VideoPlayerHtml = "VideoPlayer.html";
        private const string UtilsJavaScript = "utils.js";
        
        public static void PublishVideoFiles(IPlayerService playerService)
        {
            // Video helpers are only needed when the player service reports Swf output.
            if ( !playerService.Swf)
            {
                return;
            }
            
            var videoSwfFile = Path.Combine(ZaldarenApplication.StartupPath, VideoPlayerSwf);
            var videoHtmlFile = Path.Combine(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.LocalContentDirectory, VideoPlayerHtml);
            var videoUtilsFile = Path.Combine(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.LocalContentDirectory, UtilsJavaScript);

            // All three source files must exist; if any is missing, nothing is copied, so the
            // output never holds a partial set.
            if (!File.Exists(videoSwfFile) || !File.Exists(videoHtmlFile) || !File.Exists(videoUtilsFile))
            {
                return;
            }

            var outputFile = Path.Combine(playerService.ContentFolder, VideoPlayerSwf);
            // Unlike the swf page, these copies overwrite existing output on each publish.
            File.Copy(videoSwfFile, outputFile, true);
            playerService.AddFile(outputFile);

            // An empty token table is passed, so the page goes through Html.CopyFile with no
            // substitutions supplied.
            var tokens = new Hashtable();
            outputFile = Path.Combine(playerService.ContentFolder, VideoPlayerHtml);
            Html.CopyFile(videoHtmlFile, outputFile, tokens);
            playerService.AddFile(outputFile);

            outputFile = Path.Combine(playerService.ContentFolder, UtilsJavaScript);
            File.Copy(videoUtilsFile, outputFile, true);
            playerService.AddFile(outputFile);
        }
    }
}
