/*
 * Handler signature for events that carry PlayMovieSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void PlayMovieSelectedEventHandler(object sender, PlayMovieSelectedEventArgs e);
}
