/*
 * Immutable review scene carrying only a title fixed at construction.
 */
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.ThreeSixty.Model;

public sealed class ReviewScene : IThreeSixtyReviewScene
{
    public string Title { get; }

    public ReviewScene(string title) => Title = title;
}
