using Zaldaren.Design;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// Defines the contract for an object that can create Zaldaren Storyline content based on the contents of a Quizmaker project with given tools.
/// </summary>
public interface IStorylineContentCreator
{
    /// <summary>
    /// Builds slides from a Quizmaker project into the given scene; when resize is set, the content
    /// is scaled to the story.
    /// </summary>
    void CreateStorylineContent(string projectFile, IScene scene, IImportViewData slideInfo, bool resize);
}
