/*
 * Maps each PlayMovie option to its localized description through an extension method, callable as
 * playMovie.GetDescription().
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls;

using Resources = Zaldaren.Design.Properties.Resources;

internal static class PlayMovieInfo
{
    /// <summary>
    /// Returns an empty string for Custom. Values outside the enum throw ArgumentOutOfRangeException.
    /// </summary>
    public static string GetDescription(this PlayMovie playMovie)
    {
        return playMovie switch
        {
            PlayMovie.Custom => string.Empty,
            PlayMovie.Automatically => Resources.PlayMovieAutomatically,
            PlayMovie.WhenClicked => Resources.PlayMovieWhenClicked,
            PlayMovie.FromTrigger => Resources.PlayMovieFromTrigger,
            PlayMovie.AcrossSlides => Resources.PlayMovieAcrossSlides,
            _ => throw new ArgumentOutOfRangeException(nameof(playMovie))
        };
    }
}
