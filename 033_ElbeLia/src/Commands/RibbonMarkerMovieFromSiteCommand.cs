/*
 * Embeds an online video on the marker. It shows VideoEmbedCodeForm sized to the current project.
 * If the form returns a video, the video and the media name the form filled in go to
 * exFormatterContext.SetMarkerOnlineVideo. An import analytics event is then recorded.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Model;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerMovieFromSiteCommand : BaseCommand
    {
        private RibbonMarkerMovieFromSiteCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.VideoFromAndWebsiteDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.VideoFromWebsiteToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            var mediaName = string.Empty;
            // mediaName starts empty and the form fills it in through the ref parameter.
            IOnlineVideo onlineVideo = VideoEmbedCodeForm.Show(MainForm, ref mediaName, ProjectProvider.Current.Size);
            // A null result ends the command before anything is set or tracked.
            if (onlineVideo == null) return;

            exFormatterContext.SetMarkerOnlineVideo(onlineVideo, mediaName);

            // Analytics
            VideoImportAnalytics.TrackImport(onlineVideo);
        }

        protected override void OnUpdate()
        {
            // Usable only while a slide base is current.
            Enabled = ProjectProvider.CurrentSlideBase != null;
            Visible = true;
        }
    }
}
