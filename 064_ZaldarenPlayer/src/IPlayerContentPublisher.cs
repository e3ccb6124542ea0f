/*
 * Declares the steps that turn a content provider's content into bw objects: slides, scenes,
 * action links, timers, quizzes, scoring, thumbnails, variables, windows, localization, background
 * audio and xAPI data. InitializeCreateContent takes the consumer for the results along with the
 * provider. OnContentCreationComplete takes the settings, the source content and the resulting
 * bwContent.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Player;

public interface IPlayerContentPublisher
{
    int Duration { get; set; }

    /// <summary>
    /// Takes writer settings and returns nothing. CreateSlideObject, by contrast, returns the
    /// bwSlide it builds for the same kind of slide container.
    /// </summary>
    void CreateBridgewaterSlide(PlayerWriterSettings settings, IPlayerSlide slide, bwISlideContainer sceneobj);

    bwSlide CreateSlideObject(IPlayerSlide slide, bwISlideContainer sceneobj);

    /// <summary>
    /// Receives both the source slide and its built bwSlide.
    /// </summary>
    void UpdateProgress(IPlayerSlide slide, bwSlide slideobj);

    void CreateContentActionLinks(IPlayerContentProvider contentProvider);

    /// <summary>
    /// Unlike the other per-content steps, this one takes writer settings and returns a bool.
    /// </summary>
    bool CreateContentScenes(PlayerWriterSettings settings, IPlayerContentProvider contentProvider);

    void CreateContentTimers(IPlayerContentProvider contentProvider);

    void CreateContentQuizzes(IPlayerContentProvider contentProvider);

    void CreateContentScoring(IPlayerContentProvider contentProvider);

    void CreateContentThumbnails(IPlayerContentProvider contentProvider);

    void CreateContentVariables(IPlayerContentProvider contentProvider);

    void CreatePlayerVariables(IPlayerContentProvider contentProvider);

    void CreateContentWindows(IPlayerContentProvider contentProvider);

    void CreateContentLocalization(IPlayerContentProvider contentProvider);

    void CreateContentPreviewInformation();

    void InitializeCreateContent(IPlayerContentConsumer playerContentConsumer, IPlayerContentProvider contentProvider);

    void OnContentCreationComplete(PlayerWriterSettings settings, IPlayerContent playerContent, bwContent bwContent);

    /// <summary>
    /// Works per language, from an xAPI data object rather than a content provider.
    /// </summary>
    void CreateXApiData(IXApiData xApiData, Translation.ILanguage language);

    void CreateBackgroundAudio(IPlayerContentProvider contentProvider);
}
