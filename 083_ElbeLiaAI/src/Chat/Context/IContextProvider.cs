using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// Reads Storyline project state and shapes it into models the agents receive as context.
/// </summary>
internal interface IContextProvider
{
    /// <summary>
    /// The language Storyline is displaying the course in. <see langword="null"/> when it cannot be
    /// read, for example when no project is open.
    /// 
    /// This is the language the user is reading, which is not the project's reference language. An agent appends it to the
    /// instructions for any user-visible text it writes, so newly created text can be captioned in the language the user sees
    /// rather than in the project's reference language.
    /// </summary>
    string DisplayLanguage { get; }

    /// <summary>
    /// The args decide how much of the project goes into the returned context.
    /// </summary>
    StorylineContext GetStorylineContext(StorylineContextArgs args);

    /// <summary>
    /// Context for one slide base, found by its id.
    /// </summary>
    SlideModelBase GetSlideBaseContext(string slideBaseId, SlideBaseContextArgs slideContextArgs);

    /// <param name="includeFeedbackMasters">
    /// Also return the feedback masters (the strip that appears on every question and results slide). Defaults to
    /// <see langword="false"/>; see <see cref="Accessors.IProjectAccessor.GetMasterSlides"/>.
    /// </param>
    SlideModelBase[] GetMasterSlidesContext(string[] ids, BaseLayoutContextArgs args, bool includeFeedbackMasters = false);
    /// <summary>
    /// Fetches several slides at once. The args have the same meaning as for a single slide base.
    /// </summary>
    SlideModel[] GetSlidesContext(string[] slideIds, SlideBaseContextArgs args);
}
