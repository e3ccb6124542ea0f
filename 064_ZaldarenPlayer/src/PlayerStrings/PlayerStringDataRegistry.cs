/*
 * Builds, once per process, a table that maps each KnownFrameDefString member to its player string
 * definition, and answers lookups either by enum member or by member name. The static initializer
 * calls GenerateStringArray. It concatenates nine feature groups: legacy, modern, 360-degree
 * image, accessible video, fullscreen, playback speed, streaming video, video transcript and slide
 * window. Each entry goes into the slot whose index equals its enum value. Every entry starts from
 * Generate, which pairs a key with text read from the Resources class; some are then passed
 * placeholder tokens through WithTokens or marked through AlwaysDisabled. The public string lookup
 * parses the name and then does the same single array read as the internal enum lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Zaldaren.Player.PlayerStrings.StringData;

#nullable enable
namespace Zaldaren.Player.PlayerStrings;

using Resources = global::Zaldaren.Resources.Properties.Resources;

/// <summary>
/// Central registry for player string metadata used by the generated frame string file.
/// Modern-only strings can be added to this source file without shipping a separate modern DLL.
/// </summary>
public static class PlayerStringDataRegistry
{
    #region Private Fields

    /// <summary>
    /// The static initializer fills this array the first time the class is touched. Each Resources
    /// property below is therefore read once at that moment and kept as a description, so later
    /// changes in what those properties return are not seen. If building the array throws, the
    /// runtime wraps the error in a TypeInitializationException and every later use of this class
    /// fails. A slot whose enum member has no entry in any group stays null.
    /// </summary>
    private static readonly IPlayerFrameStringData[] StringArr = GenerateStringArray();

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the string data by string key or null if not found
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static IPlayerFrameStringData? GetPlayerFrameString(string key)
    {
        // This Enum.TryParse overload is case-sensitive and matches member names. For example,
        // "acc_play" finds its entry, while "ACC_PLAY" or a null key makes TryParse return false,
        // so the method returns null. A name that parses but whose member was never given a
        // definition also returns null, because its array slot was never filled.
        return Enum.TryParse(key, out KnownFrameDefString keyEnum)
            ? GetPlayerFrameString(keyEnum)
            : null;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// This attribute is only a hint to the JIT. The body is a single array index, and the public
    /// string overload routes through it too, so inlining removes the call overhead on every
    /// lookup.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IPlayerFrameStringData GetPlayerFrameString(KnownFrameDefString key)
    {
        // The cast gives the member's underlying integer, which is the same slot
        // GenerateStringArray wrote it to. For example, a member with value 3 reads StringArr[3].
        // This mapping holds only while the enum's values run from 0 up to its member count minus
        // one, since the array is sized by that count.
        return StringArr[(int)key];
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Generates the string array based by enumerating all the frame def strings
    /// into an array for ultra fast look up of a player string definition
    /// </summary>
    /// <returns></returns>
    private static IPlayerFrameStringData[] GenerateStringArray()
    {
        // The array gets one slot per value returned by Enum.GetValues, so adding a member to
        // KnownFrameDefString grows the table automatically. A new member with no Generate call in
        // any group below simply leaves its slot null.
        IPlayerFrameStringData[] arr = new IPlayerFrameStringData[Enum.GetValues(
                typeof(KnownFrameDefString)).Length];

        // Entries arrive in the Concat order set by GeneratePlayerFrameStringData. If two groups
        // define the same key, the later one overwrites the earlier one in the shared slot.
        foreach (IPlayerFrameStringData definition in GeneratePlayerFrameStringData())
        {
            // For entries built by Generate, Key holds the member name written by key.ToString()
            // in PlayerFrameStringData.Generate, so parsing it back recovers the same member. The
            // TryParse result is ignored. A failed parse would leave definitionEnum at its default
            // value of 0 and put that entry in slot 0.
            Enum.TryParse(definition.Key, out KnownFrameDefString definitionEnum);

            // This is the same integer mapping that GetPlayerFrameString(KnownFrameDefString) uses
            // when reading, so writes and reads agree on position.
            var index = (int)definitionEnum;

            // The array stores the object returned after any WithTokens or AlwaysDisabled call,
            // not necessarily the one Generate first built.
            arr[index] = definition;
        }

        // The result is assigned once to StringArr; no code in this class writes to the array
        // after this point.
        return arr;
    }

    /// <summary>
    /// This is the single place that lists which groups feed the table. A new group method must be
    /// appended here, or its entries never reach StringArr and their slots stay null.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GeneratePlayerFrameStringData()
    {
        // Each Get method runs as this chain is built and returns a complete list, while Concat
        // only joins the lists lazily when GenerateStringArray enumerates them. The order matters
        // only for duplicate keys, where the group nearer the end wins.
        return GetLegacyPlayerFrameStringData()
            .Concat(GetModernPlayerFrameStringData())
            .Concat(GetThreeSixtyDegreeImagePlayerFrameStringData())
            .Concat(GetAccessibleVideoPlayerFrameStringData())
            .Concat(GetFullscreenControlPlayerFrameStringData())
            .Concat(GetPlayerSpeedControlPlayerFrameStringData())
            .Concat(GetStreamingVideoPlayerFrameStringData())
            .Concat(GetVideoTranscriptPlayerFrameStringData())
            .Concat(GetSlideWindowPlayerFrameStringData());
    }

    /// <summary>
    /// This is the list of available features to define. Copy over
    /// new definitions from Zaldaren.Player\Scripts\player\strings\definitions.js
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetLegacyPlayerFrameStringData()
    {
        // One array instance is shared by both search status entries below, and both pass these
        // same two placeholders to WithTokens.
        string[] variablePlaceholders =
        [
            "%count%",
            "%term%",
        ];

        // Most entries pair a key directly with its resource text. The two search status entries,
        // acc_played and acc_correct_choice also pass tokens through WithTokens, the last two with
        // single-item arrays built inline. Several keys map to resources whose names differ from
        // the key, such as continueresponsive to KnownFrameDefStringContinue and action to
        // KnownPlayerStringShortcutActionHeader. Check each pairing against the Resources member
        // itself rather than inferring it from the key.
        return
        [
            Generate(KnownFrameDefString.acc_cc_show, Resources.KnownPlayerStringAccCcShow),
            Generate(KnownFrameDefString.acc_cc_hide, Resources.KnownPlayerStringAccCcHide),
            Generate(KnownFrameDefString.acc_next, Resources.KnownPlayerStringAccNext),
            Generate(
                KnownFrameDefString.acc_next_visual,
                Resources.KnownPlayerStringAccNextVisual),
            Generate(KnownFrameDefString.acc_pause, Resources.KnownPlayerStringAccPause),
            Generate(KnownFrameDefString.acc_play, Resources.KnownPlayerStringAccPlay),
            Generate(KnownFrameDefString.acc_previous, Resources.KnownPlayerStringAccPrevious),
            Generate(
                KnownFrameDefString.acc_previous_visual,
                Resources.KnownPlayerStringAccPreviousVisual),
            Generate(KnownFrameDefString.acc_replay, Resources.KnownPlayerStringAccReplay),
            Generate(
                KnownFrameDefString.acc_search_input,
                Resources.KnownPlayerStringAccSearchInput),
            Generate(
                KnownFrameDefString.acc_skipnavigation,
                Resources.KnownPlayerStringAccSkipnavigation),
            Generate(
                KnownFrameDefString.acc_slide_progress,
                Resources.KnownPlayerStringSlideProgress),
            Generate(
                    KnownFrameDefString.acc_search_result_status,
                    Resources.KnownPlayerStringSearchResultFound)
                .WithTokens(variablePlaceholders),
            Generate(
                    KnownFrameDefString.acc_search_results_status,
                    Resources.KnownPlayerStringSearchResultsFound)
                .WithTokens(variablePlaceholders),
            Generate(KnownFrameDefString.acc_submit, Resources.KnownPlayerStringAccSubmit),
            Generate(
                KnownFrameDefString.action,
                Resources.KnownPlayerStringShortcutActionHeader),
            Generate(KnownFrameDefString.acc_mute, Resources.KnownPlayerStringAccMute),
            Generate(KnownFrameDefString.acc_unmute, Resources.KnownPlayerStringAccUnmute),
            Generate(KnownFrameDefString.acc_settings, Resources.KnownPlayerStringAccSettings),
            Generate(KnownFrameDefString.acc_visited, Resources.KnownPlayerStringAccVisited),
            Generate(KnownFrameDefString.acc_locked, Resources.KnownPlayerStringAccLocked),
            Generate(
                KnownFrameDefString.background_audio,
                Resources.KnownPlayerStringAccessibleBackgroundAudio),
            Generate(
                KnownFrameDefString.background_audio_shortcut,
                Resources.KnownPlayerStringBackgroundAudioShortcut),
            Generate(KnownFrameDefString.clear, Resources.KnownPlayerStringClear),
            Generate(KnownFrameDefString.close, Resources.KnownPlayerStringClose),
            Generate(
                KnownFrameDefString.closed_captions,
                Resources.KnownPlayerStringClosedCaptions),
            Generate(KnownFrameDefString.continueresponsive, Resources.KnownFrameDefStringContinue),
            Generate(
                KnownFrameDefString.desktop_start,
                Resources.KnownPlayerStringDesktopStart),
            Generate(
                KnownFrameDefString.disabled_orientation,
                Resources.KnownPlayerStringDisabledOrientation),
            Generate(KnownFrameDefString.filter, Resources.KnownPlayerStringFilter),
            Generate(KnownFrameDefString.glossary, Resources.KnownPlayerStringGlossary),
            Generate(
                KnownFrameDefString.keyboardshortcuts,
                Resources.KnownPlayerStringShortcutTitle),
            Generate(KnownFrameDefString.mobile_start, Resources.KnownPlayerStringMobileStart),
            Generate(KnownFrameDefString.next, Resources.KnownPlayerStringNext),
            Generate(KnownFrameDefString.outline, Resources.KnownPlayerStringOutline),
            Generate(
                KnownFrameDefString.outline_container,
                Resources.KnownPlayerStringOutlineContainer),
            Generate(KnownFrameDefString.prev, Resources.KnownPlayerStringPrev),
            Generate(KnownFrameDefString.resources, Resources.KnownPlayerStringResources),
            Generate(KnownFrameDefString.restart, Resources.KnownPlayerStringRestart),
            Generate(KnownFrameDefString.search, Resources.KnownPlayerStringSearch),
            Generate(KnownFrameDefString.search_in, Resources.KnownPlayerStringSearchIn),
            Generate(KnownFrameDefString.search_results, Resources.KnownPlayerStringSearchResults),
            Generate(KnownFrameDefString.search_toggle, Resources.KnownPlayerStringSearchToggle),
            Generate(
                KnownFrameDefString.shortcut,
                Resources.KnownPlayerStringShortcutShortcutHeader),
            Generate(
                KnownFrameDefString.shortcuthelp,
                Resources.KnownPlayerStringShortcutHelp),
            Generate(
                KnownFrameDefString.sidebar_toggle,
                Resources.KnownPlayerStringSidebarToggle),
            Generate(KnownFrameDefString.slide_text_chk, Resources.KnownPlayerStringSlideTextChk),
            Generate(KnownFrameDefString.submit, Resources.KnownPlayerStringSubmit),
            Generate(KnownFrameDefString.terms, Resources.KnownPlayerStringTerms),
            Generate(
                KnownFrameDefString.togglezoom,
                Resources.KnownPlayerStringShortcutToggleZoom),
            Generate(KnownFrameDefString.transcript, Resources.KnownPlayerStringTranscript),
            Generate(
                KnownFrameDefString.transcript_chk,
                Resources.KnownPlayerStringTranscriptChk),
            Generate(
                KnownFrameDefString.acctext_shortcut,
                Resources.KnownPlayerStringAccTextShortcut),
            Generate(
                KnownFrameDefString.playpause_shortcut,
                Resources.KnownPlayerStringPlayPauseShortcut),
            Generate(
                KnownFrameDefString.mute_shortcut,
                Resources.KnownPlayerStringMuteShortcut),
            Generate(
                KnownFrameDefString.closedcaptions_shortcut,
                Resources.KnownPlayerStringClosedCaptionsShortcut),
            Generate(
                KnownFrameDefString.replay_shortcut,
                Resources.KnownPlayerStringReplayShortcut),
            Generate(
                KnownFrameDefString.next_shortcut,
                Resources.KnownPlayerStringNextShortcut),
            Generate(
                KnownFrameDefString.previous_shortcut,
                Resources.KnownPlayerStringPreviousShortcut),
            Generate(
                KnownFrameDefString.submit_shortcut,
                Resources.KnownPlayerStringSubmitShortcut),
            Generate(
                KnownFrameDefString.accessible_text,
                Resources.KnownPlayerStringAccessibleText),
            Generate(
                KnownFrameDefString.zoom_to_fit,
                Resources.KnownPlayerStringZoomToFit),
            Generate(
                KnownFrameDefString.ctrl_key,
                Resources.KnownPlayerStringCtrlKey),
            Generate(
                KnownFrameDefString.alt_key,
                Resources.KnownPlayerStringAltKey),
            Generate(
                KnownFrameDefString.shift_key,
                Resources.KnownPlayerStringShiftKey),
            Generate(
                KnownFrameDefString.enable_keyboardshortcuts,
                Resources.KnownPlayerStringEnableKeyboardShortcuts),
            Generate(
                KnownFrameDefString.progress_hours,
                Resources.KnownPlayerStringProgressHours),
            Generate(
                KnownFrameDefString.progress_minutes,
                Resources.KnownPlayerStringProgressMinutes),
            Generate(
                KnownFrameDefString.progress_seconds,
                Resources.KnownPlayerStringProgressSeconds),
            Generate(
                KnownFrameDefString.progress_hour,
                Resources.KnownPlayerStringProgressHour),
            Generate(
                KnownFrameDefString.progress_minute,
                Resources.KnownPlayerStringProgressMinute),
            Generate(
                KnownFrameDefString.progress_second,
                Resources.KnownPlayerStringProgressSecond),
            Generate(
                KnownFrameDefString.keyboardshortcuts_lower,
                Resources.KnownPlayerStringKeyboardShortcutsToggleLabel),
            Generate(
                KnownFrameDefString.acc_ordinal_first,
                Resources.KnownPlayerStringOrdinalFirst),
            Generate(
                KnownFrameDefString.acc_ordinal_second,
                Resources.KnownPlayerStringOrdinalSecond),
            Generate(
                KnownFrameDefString.acc_ordinal_third,
                Resources.KnownPlayerStringOrdinalThird),
            Generate(
                KnownFrameDefString.acc_ordinal_fourth,
                Resources.KnownPlayerStringOrdinalFourth),
            Generate(
                KnownFrameDefString.acc_ordinal_fifth,
                Resources.KnownPlayerStringOrdinalFifth),
            Generate(
                KnownFrameDefString.acc_ordinal_sixth,
                Resources.KnownPlayerStringOrdinalSixth),
            Generate(
                KnownFrameDefString.acc_ordinal_seventh,
                Resources.KnownPlayerStringOrdinalSeventh),
            Generate(
                KnownFrameDefString.acc_ordinal_eighth,
                Resources.KnownPlayerStringOrdinalEighth),
            Generate(
                KnownFrameDefString.acc_ordinal_ninth,
                Resources.KnownPlayerStringOrdinalNinth),
            Generate(
                KnownFrameDefString.acc_ordinal_tenth,
                Resources.KnownPlayerStringOrdinalTenth),
            Generate(
                KnownFrameDefString.acc_select_an_option,
                Resources.KnownPlayerStringSelectAnOption),
            Generate(KnownFrameDefString.acc_played, Resources.KnownPlayerStringPlayed)
                .WithTokens(
                    ["%time%"]),
            Generate(
                    KnownFrameDefString.acc_correct_choice,
                    Resources.KnownPlayerStringCorrectChoice)
                .WithTokens(
                    ["%answer%"]),
        ];
    }

    /// <summary>
    /// Intentionally sparse: these are modern-only string IDs. Future modern-only player strings
    /// can be added here without creating a separate modern DLL project.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetModernPlayerFrameStringData()
    {
        // Holds a single entry, resume. Because this group is joined right after the legacy group,
        // a key defined in both would end up with the definition from this list.
        return
        [
            Generate(
                KnownFrameDefString.resume,
                Resources.KnownPlayerStringResume),
        ];
    }

    /// <summary>
    /// Groups the 360-degree image strings: plain labels first, then count and total entries that
    /// carry placeholders.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetThreeSixtyDegreeImagePlayerFrameStringData()
    {
        // Shared by the two total-item entries, which take only the total placeholder.
        string[] totalPlaceholder = ["%total%"];
        // Shared by the five count-of-total and step entries, each of which passes both
        // placeholders to WithTokens in this order.
        string[] countAndTotalPlaceholders = ["%count%", "%total%"];

        // The first 23 entries are plain labels; the last seven pass placeholder arrays. Keys keep
        // the three_image_ or acc_three_image_ prefix, while resource names vary, such as
        // three_image_interaction_guided mapping to KnownPlayerStringThreeImageGuided.
        return
        [
            Generate(
                KnownFrameDefString.three_image_marker,
                Resources.KnownPlayerStringThreeImageMarker),
            Generate(
                KnownFrameDefString.three_image_hotspot,
                Resources.KnownPlayerStringThreeImageHotspot),
            Generate(
                KnownFrameDefString.three_image_label,
                Resources.KnownPlayerStringThreeImageLabel),
            Generate(
                KnownFrameDefString.three_image_interaction,
                Resources.KnownPlayerStringThreeImageInteraction),
            Generate(
                KnownFrameDefString.three_image_interaction_next,
                Resources.KnownPlayerStringThreeImageInteractionNext),
            Generate(
                KnownFrameDefString.three_image_interaction_prev,
                Resources.KnownPlayerStringThreeImageInteractionPrev),
            Generate(
                KnownFrameDefString.three_image_interaction_free,
                Resources.KnownPlayerStringThreeImageInteractionFree),
            Generate(
                KnownFrameDefString.three_image_interaction_guided,
                Resources.KnownPlayerStringThreeImageGuided),
            Generate(
                KnownFrameDefString.three_image_instructions,
                Resources.KnownPlayerStringThreeImageInstructions),
            Generate(
                KnownFrameDefString.three_image_camera_right,
                Resources.KnownPlayerStringThreeImageCameraRight),
            Generate(
                KnownFrameDefString.three_image_camera_left,
                Resources.KnownPlayerStringThreeImageCameraLeft),
            Generate(
                KnownFrameDefString.three_image_camera_up,
                Resources.KnownPlayerStringThreeImageCameraUp),
            Generate(
                KnownFrameDefString.three_image_camera_down,
                Resources.KnownPlayerStringThreeImageCameraDown),
            Generate(
                KnownFrameDefString.three_image_audio,
                Resources.KnownPlayerStringThreeImageAudio),
            Generate(
                KnownFrameDefString.three_image_play_audio,
                Resources.KnownPlayerStringThreeImagePlayAudio),
            Generate(
                KnownFrameDefString.three_image_pause_audio,
                Resources.KnownPlayerStringThreeImagePauseAudio),
            Generate(
                KnownFrameDefString.three_image_progress_audio,
                Resources.KnownPlayerStringThreeImageProgressAudio),
            Generate(
                KnownFrameDefString.three_image_video,
                Resources.KnownPlayerStringThreeImageVideo),
            Generate(
                KnownFrameDefString.three_image_play_video,
                Resources.KnownPlayerStringThreeImagePlayVideo),
            Generate(
                KnownFrameDefString.three_image_pause_video,
                Resources.KnownPlayerStringThreeImagePauseVideo),
            Generate(
                KnownFrameDefString.three_image_progress_video,
                Resources.KnownPlayerStringThreeImageProgressVideo),
            Generate(
                KnownFrameDefString.three_image_video_volume,
                Resources.KnownPlayerStringThreeImageVideoVolume),
            Generate(
                KnownFrameDefString.three_image_tooltip,
                Resources.KnownPlayerStringThreeImageTooltip),
            Generate(
                    KnownFrameDefString.three_image_count_of_total_visited,
                    Resources.KnownPlayerStringThreeImageCountOfTotalVisited)
                .WithTokens(countAndTotalPlaceholders),
            Generate(
                    KnownFrameDefString.three_image_count_of_total,
                    Resources.KnownPlayerStringThreeImageCountOfTotal)
                .WithTokens(countAndTotalPlaceholders),
            Generate(
                    KnownFrameDefString.three_image_total_item,
                    Resources.KnownPlayerStringThreeImageTotalItem)
                .WithTokens(totalPlaceholder),
            Generate(
                    KnownFrameDefString.three_image_total_items,
                    Resources.KnownPlayerStringThreeImageTotalItems)
                .WithTokens(totalPlaceholder),
            Generate(
                    KnownFrameDefString.acc_three_image_count_of_total_item_visited,
                    Resources.KnownPlayerStringThreeImageCountOfTotalItemVisited)
                .WithTokens(countAndTotalPlaceholders),
            Generate(
                    KnownFrameDefString.acc_three_image_count_of_total_items_visited,
                    Resources.KnownPlayerStringThreeImageCountOfTotalItemsVisited)
                .WithTokens(countAndTotalPlaceholders),
            Generate(
                    KnownFrameDefString.acc_three_image_step_count_of_total,
                    Resources.KnownPlayerStringThreeImageStepOfTotal)
                .WithTokens(countAndTotalPlaceholders),
        ];
    }

    /// <summary>
    /// Accessible video group with sixteen plain entries and no tokens. The acc_modern_video_ keys
    /// and the modern_video_ keys share this list.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetAccessibleVideoPlayerFrameStringData()
    {
        // Several keys differ in wording from their resource names. For example,
        // modern_video_playback_speed_title uses KnownPlayerStringAccessibleVideoSpeedTitle and
        // acc_modern_video_pip uses KnownPlayerStringAccessibleVideoPictureInPicture.
        return
        [
            Generate(
                KnownFrameDefString.acc_modern_video_play,
                Resources.KnownPlayerStringAccessibleVideoPlay),
            Generate(
                KnownFrameDefString.acc_modern_video_pause,
                Resources.KnownPlayerStringAccessibleVideoPause),
            Generate(
                KnownFrameDefString.acc_modern_video_mute,
                Resources.KnownPlayerStringAccessibleVideoMute),
            Generate(
                KnownFrameDefString.acc_modern_video_volume,
                Resources.KnownPlayerStringAccessibleVideoVolume),
            Generate(
                KnownFrameDefString.acc_modern_video_captions,
                Resources.KnownPlayerStringAccessibleVideoCaptions),
            Generate(
                KnownFrameDefString.acc_modern_video_fullscreen,
                Resources.KnownPlayerStringAccessibleVideoFullscreen),
            Generate(
                KnownFrameDefString.acc_modern_video_settings,
                Resources.KnownPlayerStringAccessibleVideoSettings),
            Generate(
                KnownFrameDefString.modern_video_playback_speed_title,
                Resources.KnownPlayerStringAccessibleVideoSpeedTitle),
            Generate(
                KnownFrameDefString.acc_modern_video_playback_speed,
                Resources.KnownPlayerStringAccessibleVideoPlaybackSpeed),
            Generate(
                KnownFrameDefString.modern_video_normal_speed,
                Resources.KnownPlayerStringAccessibleVideoNormalSpeed),
            Generate(
                KnownFrameDefString.modern_video_settings_close,
                Resources.KnownPlayerStringAccessibleVideoSettingsClose),
            Generate(
                KnownFrameDefString.modern_video_playback_settings,
                Resources.KnownPlayerStringAccessibleVideoPlaybackSettings),
            Generate(
                KnownFrameDefString.modern_video_captions_label,
                Resources.KnownPlayerStringAccessibleVideoCaptionsLabel),
            Generate(
                KnownFrameDefString.modern_video_captions_on,
                Resources.KnownPlayerStringAccessibleVideoCaptionsOn),
            Generate(
                KnownFrameDefString.modern_video_captions_off,
                Resources.KnownPlayerStringAccessibleVideoCaptionsOff),
            Generate(
                KnownFrameDefString.acc_modern_video_pip,
                Resources.KnownPlayerStringAccessibleVideoPictureInPicture),
        ];
    }

    /// <summary>
    /// Fullscreen group with three plain entries: enter, exit and the shortcut label.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetFullscreenControlPlayerFrameStringData()
    {
        // None of these entries take tokens, so each stored definition is exactly what Generate
        // returns.
        return
        [
            Generate(
                KnownFrameDefString.acc_enter_fullscreen,
                Resources.KnownPlayerStringAccessibleEnterFullscreen),
            Generate(
                KnownFrameDefString.acc_exit_fullscreen,
                Resources.KnownPlayerStringAccessibleExitFullscreen),
            Generate(
                KnownFrameDefString.fullscreen_shortcut,
                Resources.KnownPlayerStringFullscreenShortcut),
        ];
    }

    /// <summary>
    /// Playback speed group with three plain entries. Its keys are separate from the modern_video_
    /// speed keys in the accessible video group, so each set has its own slots.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetPlayerSpeedControlPlayerFrameStringData()
    {
        // Each key here has its own resource, for example playback_speed_normal maps to
        // KnownPlayerStringPlaybackSpeedNormal.
        return
        [
            Generate(
                KnownFrameDefString.playback_speed_title,
                Resources.KnownPlayerStringPlaybackSpeedTitle),
            Generate(
                KnownFrameDefString.acc_playback_speed,
                Resources.KnownPlayerStringAccessiblePlaybackSpeed),
            Generate(
                KnownFrameDefString.playback_speed_normal,
                Resources.KnownPlayerStringPlaybackSpeedNormal),
        ];
    }

    /// <summary>
    /// Streaming video group with three plain entries for the local playback title, republish and
    /// learn-more strings.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetStreamingVideoPlayerFrameStringData()
    {
        // All three keys share the streaming_video_local_playback_ prefix, and their resource
        // names follow the same pattern.
        return
        [
            Generate(
                KnownFrameDefString.streaming_video_local_playback_title,
                Resources.KnownPlayerStringStreamingVideoLocalPlaybackTitle),
            Generate(
                KnownFrameDefString.streaming_video_local_playback_republish,
                Resources.KnownPlayerStringStreamingVideoLocalPlaybackRepublish),
            Generate(
                KnownFrameDefString.streaming_video_local_playback_learn_more,
                Resources.KnownPlayerStringStreamingVideoLocalPlaybackLearnMore),
        ];
    }

    /// <summary>
    /// Video transcript group of eight entries; only video_transcript_select_track is passed
    /// through AlwaysDisabled, and the rest are plain.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetVideoTranscriptPlayerFrameStringData()
    {
        // AlwaysDisabled is applied to the result of Generate, just like WithTokens. The value
        // stored in the table for that key is whatever that call returns.
        return
        [
            Generate(
                KnownFrameDefString.acc_modern_video_transcript,
                Resources.KnownPlayerStringAccessibleVideoTranscript),
            Generate(
                KnownFrameDefString.video_transcript_title,
                Resources.KnownPlayerStringVideoTranscriptTitle),
            Generate(
                KnownFrameDefString.transcript_auto_scroll,
                Resources.KnownPlayerStringVideoTranscriptAutoScroll),
            Generate(
                KnownFrameDefString.video_transcript_mobile_label,
                Resources.KnownPlayerStringVideoTranscriptMobileLabel),
            Generate(
                KnownFrameDefString.video_transcript_resume_autoscroll,
                Resources.KnownPlayerStringVideoTranscriptResumeAutoScroll),
            Generate(
                KnownFrameDefString.video_transcript_select_track,
                Resources.KnownPlayerStringVideoTranscriptSelectTrack)
                .AlwaysDisabled(),
            Generate(
                KnownFrameDefString.acc_video_transcript_list,
                Resources.KnownPlayerStringVideoTranscriptList),
            Generate(
                KnownFrameDefString.transcript_show_timestamp,
                Resources.KnownPlayerStringVideoTranscriptShowTimestamp),
        ];
    }

    /// <summary>
    /// Slide window group with four plain acc_window_ entries for move, resize, close and options.
    /// It is last in the Concat chain, so it wins any duplicate key.
    /// </summary>
    private static IEnumerable<IPlayerFrameStringData> GetSlideWindowPlayerFrameStringData()
    {
        // The resource names drop the acc_ prefix, for example acc_window_move maps to
        // KnownPlayerStringWindowMove.
        return
        [
            Generate(
                KnownFrameDefString.acc_window_move,
                Resources.KnownPlayerStringWindowMove),
            Generate(
                KnownFrameDefString.acc_window_resize,
                Resources.KnownPlayerStringWindowResize),
            Generate(
                KnownFrameDefString.acc_window_close,
                Resources.KnownPlayerStringWindowClose),
            Generate(
                KnownFrameDefString.acc_window_options,
                Resources.KnownPlayerStringWindowOptions),
        ];
    }

    /// <summary>
    /// Generate a player frame string entry
    /// </summary>
    /// <param name="key"></param>
    /// <param name="description"></param>
    /// <returns></returns>
    private static IPlayerFrameStringData Generate(KnownFrameDefString key, string description)
    {
        // PlayerFrameStringData.Generate builds the base entry. It stores key.ToString() as Key
        // and the given text as Description, reports IsFeatureAvailable as true and returns no
        // variable tokens. Any tokens or disabled state therefore come only from calls chained
        // after it. For example, Generate(KnownFrameDefString.clear,
        // Resources.KnownPlayerStringClear) yields Key "clear", and that key is what
        // GenerateStringArray parses back.
        return PlayerFrameStringData.Generate(key, description);
    }

    #endregion
}
