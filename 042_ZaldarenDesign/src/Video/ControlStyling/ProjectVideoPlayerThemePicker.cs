/*
 * Picks the video player theme from project-level player data and ignores the video shape. Both
 * public overloads go to the private helper, which returns ThemeKind only when the frame data is a
 * PlayerData.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Player;

namespace Zaldaren.Design.Video.ControlStyling;

/// <summary>
/// Returns the <see cref="PlayerThemeKind"/> based on the project extended data.
/// </summary>
public sealed class ProjectVideoPlayerThemePicker : IVideoPlayerThemePicker
{
    /// <inheritdoc />
    public PlayerThemeKind? GetPlayerTheme(VideoPublishArgs e)
    {
        var player = e.Service.PlayerFrameData;
        return GetPlayerTheme(player);
    }

    /// <inheritdoc />
    public PlayerThemeKind? GetPlayerTheme(IVideoShape video, IPlayerFrameData playerFrameData)
        => GetPlayerTheme(playerFrameData);

    private PlayerThemeKind? GetPlayerTheme(IPlayerFrameData playerData)
    {
        // Any other IPlayerFrameData implementation yields null, meaning no theme is chosen.
        var projectPlayerData = playerData as PlayerData;
        return projectPlayerData?.ThemeKind;
    }
}
