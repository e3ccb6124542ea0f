/*
 * Read-only xAPI settings: endpoint, credentials, activity identifiers, and switches for the LRS
 * and a JavaScript-built actor.
 */
using Zaldaren.Model;

namespace Zaldaren.Player;

public interface IXApiData
{
    string Endpoint { get; }
    string Username { get; }
    string Password { get; }
    ICourseIds ActivityIds { get; }
    bool ManualConfiguration { get; }
    bool LrsEnabled { get; }
    bool UseJavaScriptActor { get; }
    string ActorJavaScript { get; }
}
