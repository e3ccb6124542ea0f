/*
 * Maps a video's own control-theme string to a player theme kind, and defers to the wrapped picker
 * when the string is not one of three recognized values. Both public overloads go through one
 * switch and pass their matching fallback call as a delegate, so the fallback picker is consulted
 * only on a miss.
 */
using System;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Player;
using PlayerThemeKind = Zaldaren.Design.Publish.Player.PlayerThemeKind;

namespace Zaldaren.Design.Video.ControlStyling
{
    internal sealed class IndividualVideoPlayerThemePicker : IVideoPlayerThemePicker
    {
        IVideoPlayerThemePicker fallbackPicker;

        public IndividualVideoPlayerThemePicker(IVideoPlayerThemePicker fallbackPicker) => this.fallbackPicker = fallbackPicker;

        public PlayerThemeKind? GetPlayerTheme(VideoPublishArgs e) => GetPlayerThemeKind(e.ControlTheme,
                                                                                          () => fallbackPicker.GetPlayerTheme(e));

        public PlayerThemeKind? GetPlayerTheme(IVideoShape video, IPlayerFrameData playerFrameData)
            => GetPlayerThemeKind(video.ControlTheme, () => fallbackPicker.GetPlayerTheme(video, playerFrameData));

        /// <summary>
        /// Matching is exact and case-sensitive, so null, empty or "Dark" all reach the fallback,
        /// whose result (possibly null) is returned as is.
        /// </summary>
        static PlayerThemeKind? GetPlayerThemeKind(string controlTheme, Func<PlayerThemeKind?> fallback) => controlTheme switch
        {
            "dark" => PlayerThemeKind.Dark,
            "light" => PlayerThemeKind.Light,
            "custom" => PlayerThemeKind.Custom,
            _ => fallback(),
        };
    }
}
