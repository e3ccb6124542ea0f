/*
 * Immutable review slide holding an id, title and scene index, all fixed at construction;
 * ReviewSlides fills SceneIndex from each slide's SlideNumber.
 */
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.ThreeSixty.Model;

public sealed class ReviewSlide : IThreeSixtyReviewSlide
{
    public string Id { get; }
    public string Title { get; }
    public string SceneIndex { get; }

    public ReviewSlide(string id, string title, string sceneIndex)
    {
        Id = id;
        Title = title;
        SceneIndex = sceneIndex;
    }
}
