/*
 * Describes publishable content as a whole: its size with and without frame, and publish flags for
 * the chosen player parts. Factory methods, each given a player service, build the bw objects for
 * frame, language frames, content, scenes, slide bank, scoring, quizzes, timers, windows,
 * languages, variables, player variables, action links and background audio. The inherited
 * interfaces add metadata, a thumbnail, search data and translation items.
 */
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Player;

public interface IPlayerContent : IPlayerContentMeta, IPlayerSearchProvider, ITranslationItemsProvider
{
    int GetPublishFlags(PlayerParts parts);

    Size SizeWithFrame { get; }

    Size Size { get; }

    bwFrame GetFrameObject(IPlayerService service, bwContent content);

    bwLanguageFrame GetLanguageFrameObject(IPlayerService service, bwContent content, bwFrame frame, ILanguage language);

    bwContent GetContentObject(IPlayerService service);

    IList<IPlayerScene> GetScenes(IPlayerService service);

    IPlayerSlideBank GetSlideBank(IPlayerService service);

    IPlayerScoring GetScoring(IPlayerService service);

    IList<IPlayerQuiz> GetQuizzes(IPlayerService service);

    IList<IPlayerTimer> GetTimers(IPlayerService service);

    IList<bwWindow> GetWindows(IPlayerService service);

    IList<ILanguage> GetLanguages(IPlayerService service);

    IList<bwVariable> GetVariables(IPlayerService service);

    IList<bwPlayerVariable> GetPlayerVariables(IPlayerService service);

    /// <summary>
    /// Start scene, outline and transcripts are plain properties, unlike the other parts, which
    /// take a player service.
    /// </summary>
    IPlayerScene GetStartScene { get; }

    IPlayerOutline Outline { get; }

    IList<IPlayerTranscript> Transcripts { get; }

    void BeginWrite();

    /// <summary>
    /// EndWrite receives whether the write was cancelled.
    /// </summary>
    void EndWrite(bool cancelled);

    /// <summary>
    /// Checks whether a slide, identified by its GUID, is used by this content.
    /// </summary>
    bool UsesSlide(Guid slideGuid);

    IList<bwActionLink> GetActionLinks(IPlayerService playerService);

    IList<bwBackgroundPlaylist> GetBackgroundAudio(IPlayerService playerService);
}
