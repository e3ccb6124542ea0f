using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// The play movie mode picked.
    /// </summary>
    public sealed class PlayMovieSelectedEventArgs : EventArgs
    {
        public PlayMovieSelectedEventArgs(PlayMovie playMovie)
        {
            PlayMovie = playMovie;
        }

        public PlayMovie PlayMovie { get; }
    }
}
