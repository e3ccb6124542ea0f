/*
 * Describes a message scene for the player that carries prompt slides rather than content.
 * GetSceneObject builds the scene object under the constant Id. GetSlides reads the resume
 * settings from the injected player data to decide whether a resume prompt slide goes before the
 * external-interface error slide.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish;

public sealed class PromptScene(IPlayerData playerData)
    : InfiniteLifetimeMarshalByRefObject, IPlayerScene
{
    public const string BaseName = nameof(PromptScene);

    public string Id => BaseName;

    public bwScene GetSceneObject(IPlayerService service)
    {
        var scene = SingletonSceneFactory.Create(Id);
        scene.FriendlyName = "Prompt Scene";
        scene.IsMessageScene = true;

        return scene;
    }

    public IList<IPlayerSlide> GetSlides(IPlayerService service)
    {
        var slides = new List<IPlayerSlide>();

        var playerResumeSettings = playerData.NavigationSettings.ResumeSettings;
        // Yields one or two slides. For example, when not previewing, with resume not set to Never
        // but XApi present in the parts, this is false and only the error slide is returned.
        if (PublishResumeData(service, playerResumeSettings))
        {
            slides.Add(new ResumePromptSlide(playerResumeSettings));
        }

        slides.Add(new ExternalInterfaceErrorSlide(Id));

        return slides;
    }

    public IPlayerSlide GetStartSlide(IPlayerService service) => null;

    public IList<IPlayerSlideDraw> GetSlideDraws(IPlayerService service) => [];

    private static bool PublishResumeData(IPlayerService service, PlayerResumeSettings playerResumeSettings)
    {
        var applyPreviewData = service.Previewing;

        var applyResumePrompt = !service.Previewing
                                && playerResumeSettings.RestartResume != RestartResume.Never
                                && !service.Parts.HasFlag(PlayerParts.XApi);

        return applyPreviewData || applyResumePrompt;
    }
}
