using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Where the assistant's inserted slides go in a scene (its static part; the question placement service
/// that Module registers is not written).
/// </summary>
internal sealed class QuestionService
{
    /// <summary>
    /// The index that puts a slide before or after the anchor slide; null (the scene's end) without one.
    /// </summary>
    public static int? GetInsertIndex(ISlide? anchor, bool insertBefore) =>
        anchor == null ? null : anchor.Index + (insertBefore ? 0 : 1);

    /// <summary>
    /// Inserts the slide at the index, or adds it at the end when there is none.
    /// </summary>
    public static void InsertSlide(ISlides slides, ISlide slide, int? insertIndex)
    {
        if (insertIndex is int index && index >= 0 && index <= slides.Count)
        {
            slides.Insert(index, slide);
        }
        else
        {
            slides.Add(slide);
        }
    }
}
