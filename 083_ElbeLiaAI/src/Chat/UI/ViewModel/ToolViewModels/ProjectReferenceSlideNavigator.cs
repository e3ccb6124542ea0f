using System;

using Zaldaren.Design;
using Zaldaren.Design.UI;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Shared navigation used by <c>GetProjectReferencesTool</c> expanded rows and slide/layer headers.
/// </summary>
internal static class ProjectReferenceSlideNavigator
{
  /// <summary>
  /// Opens the slide (not sub-items). Tries the project model, then the context project, then a recursive lookup.
  /// </summary>
  public static void Show(
    Guid slideBaseId,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    string slideIdText = slideBaseId.ToString("D");
    // The lookups run in order and the first non-null slide wins; the recursive search runs last,
    // so it is only used when the cheaper lookups fail.
    ISlideBase? slide = projectModelHelper.GetSlideFromId(slideIdText)
      ?? storylineContext.Project?.GetSlide(slideBaseId)
      ?? projectModelHelper.GetSlideBaseFromId(slideIdText, recurse: true);
    // If no slide is found, nothing happens and no error is shown.
    if (slide is not null)
    {
      ProjectNavigator.ShowSlide(slide, true, false);
    }
  }
}
