using System;
using System.Drawing;
namespace Zaldaren.Design;

public interface IStageWebObject : IWebObject
{
    /// <summary>
    /// Gets the base index file path for the web view.
    /// </summary>
    string? BaseIndexFileName { get; }

    /// <summary>
    /// Gets the unique key to be used with this flash composite component
    /// </summary>
    string UniqueKey { get; }

    /// <summary>
    /// Gets the flash objects duration in seconds.
    /// </summary>
    TimeSpan Duration { get; }

    /// <summary>
    /// Length of the owning slide, which can differ from Duration, the web object's own length.
    /// </summary>
    TimeSpan SlideDuration { get; }

    /// <summary>
    /// Gets the flash objects bounds relatives to its parent.
    /// </summary>
    Rectangle Bounds { get; }

    /// <summary>
    /// Gets the alternative text for this flash object.
    /// </summary>
    string AltText { get; }

    /// <summary>
    /// Gets the alternative text for this flash object.
    /// </summary>
    /// <param name="service"></param>
    /// <param name="language"></param>
    /// <returns></returns>
    string GetAltTextForLanguage(Zaldaren.Player.IPlayerService service, Zaldaren.Translation.ILanguage language);

    /// <summary>
    /// Gets the string representing the unique publishing key for this flash object.
    /// </summary>
    /// <param name="playerService"></param>
    /// <returns></returns>
    string GetPublishCacheKey(Zaldaren.Player.IPlayerService playerService);

    /// <summary>
    /// Adds this object's playback events to the player timeline for the given stage object.
    /// </summary>
    void AddTimelineEvents(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.IPlayerTimeline timeline, 
        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject webStageObject);
}
