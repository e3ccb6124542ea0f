/*
 * Small property contracts for ribbon popups: browser controls, browser window size, and a
 * play-movie mode with a check of whether a given mode is supported.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public interface IBrowserControls
    {
        BrowserControls BrowserControls { get; set; }
    }

    public interface IBrowserWindowSize
    {
        BrowserWindowSize BrowserWindowSize { get; set; }
    }

    public interface IPlayMovie
    {
        PlayMovie PlayMovie { get; set; }
        bool SupportsPlayMovieMode(PlayMovie mode);
    }
}
