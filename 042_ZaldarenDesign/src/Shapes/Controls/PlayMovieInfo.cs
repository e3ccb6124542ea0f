using System;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls;

internal static class PlayMovieInfo
{
    /// <summary>
    /// Returns an empty string for None. Values outside the enum throw ArgumentOutOfRangeException.
    /// </summary>
    public static string GetDescription(this PlayMovie playMovie)
    {
        return playMovie switch
        {
            PlayMovie.None => string.Empty,
            PlayMovie.Automatic => Resources.PlayMovieAutomatically,
            PlayMovie.Click => Resources.PlayMovieWhenClicked,
            PlayMovie.External => Resources.PlayMovieFromTrigger,
            PlayMovie.ToEnd => Resources.PlayMovieAcrossSlides,
            _ => throw new ArgumentOutOfRangeException(nameof(playMovie))
        };
    }
}
