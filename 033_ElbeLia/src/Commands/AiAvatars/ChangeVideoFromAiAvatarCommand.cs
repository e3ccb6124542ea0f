/*
 * Ribbon command that opens the avatars dialog to replace the video held in the changeable-video
 * context. OnUpdate shows and enables it only when avatars are available, the project displays its
 * primary language and a replaceable video exists. OnExecuteAsync reads that video again and
 * passes it as the third argument of ShowAvatarsDialogAndUpdateContextAsync.
 */
#nullable enable

using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Resources;
using ElbeLia.Commands.AiAvatars;
using ElbeLia.Properties;

namespace ElbeLia.Commands.AiAvatars
{
    using Resources = ElbeLia.Properties.Resources;

    internal sealed class ChangeVideoFromAiAvatarCommand : AiAvatarsCommand
    {
        public override string Text => Resources.ChangeVideoFromAiAvatarCommandText;

        public override string ToolTipTitle => string.Empty;

        public ChangeVideoFromAiAvatarCommand()
        {
            Events = Zaldaren.Design.Commands.ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.ChangeLearningResource);
        }

        protected override void OnUpdate()
        {
            Visible = AiAvatarsAvailable
                && IsDisplayingPrimaryLanguage
                && VideoToReplace is not null;

            Enabled = Visible;
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            var video = VideoToReplace;
            // The context is read again at execution, and if no replaceable video is found, the
            // command ends without opening the dialog.
            if (video is null)
            {
                return;
            }

            await ShowAvatarsDialogAndUpdateContextAsync(null, null, video, null).ConfigureAwait(false);
        }

        private static bool IsDisplayingPrimaryLanguage
        {
            get
            {
                var project = ProjectProvider.Current;
                // True when there is no project, when the project is single-language, or when a
                // multi-language project is showing its primary language.
                return project is null
                    || !project.IsMultiLanguageProject
                    || project.Languages.IsDisplayingPrimaryLanguage();
            }
        }

        private static Zaldaren.Design.Shapes.Controls.Video? VideoToReplace
        {
            get
            {
                var video = ChangeableVideoContext.VideoToChange as Zaldaren.Design.Shapes.Controls.Video;
                // Plain videos always qualify, and an AiAvatarVideo qualifies only once it has a
                // video asset. A context object that is not a Video becomes null through the
                // as-cast.
                var supportedAvatarVideo = video is not Zaldaren.Design.Shapes.AiAvatars.AiAvatarVideo avatarVideo
                    || avatarVideo.HasVideoAsset;

                return supportedAvatarVideo
                    ? video
                    : null;
            }
        }
    }
}
