/*
 * Supplies a slide that reports an invalid external interface. It has no layers, shapes, progress
 * steps or outline entry. When asked for its slide object, it registers an error on the player
 * content that points at this slide inside the named message scene, and returns the prompt slide
 * built for it.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Player;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.Publish
{
    public sealed class ExternalInterfaceErrorSlide : InfiniteLifetimeMarshalByRefObject, IPlayerSlide
    {
        private const string SlideId = "ExternalInterfaceErrorSlide";
        private const string ExternalInterfaceId = "external_interface";
        private readonly string messageSceneName;

        public string Id
        {
            get { return SlideId; }
        }

        public bool IncludeInOutline
        {
            get { return false; }
        }

        public string PublishString
        {
            get { return string.Empty; }
            set { throw new System.NotImplementedException(); }
        }

        public bool TrackViews
        {
            get { return false; }
        }

        public ExternalInterfaceErrorSlide(string messageSceneName)
        {
            this.messageSceneName = messageSceneName;
        }

        public bwSlide GetSlideObject(IPlayerService playerService, bwISlideContainer slideContainer)
        {
            var content = playerService.Content;
            // The message window found here is passed to the prompt builder, and the error below
            // also names "MessageWnd" as its window.
            var messageWnd = content.Display.FindWindow("MessageWnd");

            // The error is keyed by "external_interface", and its path is "_player", the scene
            // name and the slide id joined by PlayerUtils.BuildPath.
            content.AddError(ExternalInterfaceId, 
                PlayerUtils.BuildPath(
                    "_player", 
                    messageSceneName, 
                    SlideId),
                "MessageWnd");

            return PlayerPromptCreator.GetInvalidExternalInterfaceSlide(playerService, this.Id, messageWnd);
        }

        public IList<IPlayerSlideLayer> GetSlideLayers(IPlayerService service)
        {
            return new List<IPlayerSlideLayer>();
        }

        public IList<IPlayerShape> GetShapes(IPlayerService service)
        {
            return new List<IPlayerShape>();
        }

        public void AssignTabOrderForPublish()
        {
        }

        /// <summary>
        /// Reports zero progress steps, so this slide adds nothing to the publish progress counts.
        /// </summary>
        public ProgressCounts GetProgressStepCounts(IPlayerServiceState service)
        {
            return ProgressCounts.Zero();
        }

        public void OnWrite(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slideBase)
        {
        }
    }
}
