/*
 * A player slide that carries the resume prompt. It adds no shapes, layers, outline entry, view
 * tracking or progress steps, and its publish and write hooks do nothing. GetSlideObject registers
 * resume information on the player content: a unique key, a path built from "_player",
 * "PromptScene" and this slide's id, and the message window name. It then asks PlayerPromptCreator
 * for the slide built around that window. Resuming is allowed unless the resume settings ignore
 * the cookie for the service's parts; restarting is allowed only outside preview and when
 * RestartResume is Prompt.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish
{
    public sealed class ResumePromptSlide : InfiniteLifetimeMarshalByRefObject, IPlayerSlide
    {
        private const string SlideId = "ResumePromptSlide";

        private readonly PlayerResumeSettings playerResumeSettings;

        public ResumePromptSlide(PlayerResumeSettings playerResumeSettings)
        {
            this.playerResumeSettings = playerResumeSettings;
        }

        public string Id => SlideId;

        public bool IncludeInOutline => false;

        public string PublishString
        {
            get => string.Empty;
            set
            {
            }
        }

        public bool SupportsAudioPlaylist => false;

        /// <summary>
        /// Reading this always throws; SupportsAudioPlaylist returns false for this slide.
        /// </summary>
        public string AudioPlaylistName => throw new NotSupportedException();

        public bool TrackViews => false;

        public IList<IPlayerSlideLayer> GetSlideLayers(IPlayerService service) => new List<IPlayerSlideLayer>();

        public IList<IPlayerShape> GetShapes(IPlayerService service) => new List<IPlayerShape>();

        public bwSlide GetSlideObject(IPlayerService playerService, bwISlideContainer slideContainer)
        {
            bwContent m_Content = playerService.Content;
            // The window is looked up by the same name that SetResumeInfo receives below.
            var messageWindow = m_Content.Display.FindWindow(nameof(PlayerPromptCreator.WindowId.MessageWnd));
            // set resume data
            m_Content.SetResumeInfo(
                CommonUtils.GetUniqueKey(),
                PlayerUtils.BuildPath(new[] { "_player", "PromptScene", SlideId }),
                 nameof(PlayerPromptCreator.WindowId.MessageWnd),
                cookieOnly: true,
                allowResume: !this.playerResumeSettings.ShouldIgnoreCookie(playerService.Parts),
                   allowRestart: !playerService.Previewing &&  this.playerResumeSettings.RestartResume == RestartResume.Prompt);
            return PlayerPromptCreator.GetResumePromptSlide(playerService, Id, messageWindow);
        }

        public void AssignTabOrderForPublish()
        {
            
        }

        public ProgressCounts GetProgressStepCounts(IPlayerServiceState service) => ProgressCounts.Zero();
        public void OnWrite(IPlayerService service, bwSlideBase slideBase)
        {
        }
    }
}
