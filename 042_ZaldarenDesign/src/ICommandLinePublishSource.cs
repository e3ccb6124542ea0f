using System;
using System.Drawing;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;

namespace Zaldaren.Design;

/// <summary>
/// Represents an object that can be used to generate a publish set.
/// </summary>
public interface ICommandLinePublishSource : IDisposable
{
    /// <summary>
    /// Supplies everything a command-line publish needs, without an open editor. Dispose it when
    /// publishing is finished.
    /// </summary>
    IPlayerContentProvider PlayerContentProvider { get; }

    Design.Publish.IQuizData QuizData { get; }

    object UserData { get; }

    string Id { get; }

    string Title { get; }

    /// <summary>
    /// The only nullable text here, so callers must handle a missing description.
    /// </summary>
    string? Description { get; }

    INavigationSettings NavigationSettings { get; }

    IPlayerBrowserSettings BrowserSettings { get; }

    Color BackgroundColor { get; }

    Color PreloaderColor { get; }
}
