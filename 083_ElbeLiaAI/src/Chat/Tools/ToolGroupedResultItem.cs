/*
 * Holds one immutable outcome of a tool action on a shape and turns it into a row view model. By
 * default the row title is split into a prefix, the shape's display name and a layer suffix. These
 * come from looking up ShapeId through the project model helper. A derived item can switch to a
 * plain title that uses Title unchanged. Failed items show ErrorMessage in place of Description.
 */
using Design = Zaldaren.Design;
using System;

using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools {

  internal class ToolGroupedResultItem : IToolGroupedResultItem {
    public bool IsSuccess { get; }
    public string Title { get; }
    public string Description { get; }
    public string ShapeId { get; }
    public string ErrorMessage { get; }
    public ResponseType ResponseType { get; }

    /// <summary>
    /// Only Success or Failure come from this base, so the row's warning flag is set only when a
    /// derived item overrides this to return Warning.
    /// </summary>
    public virtual GroupedResultDisplayStatus DisplayStatus => IsSuccess
      ? GroupedResultDisplayStatus.Success
      : GroupedResultDisplayStatus.Failure;

    public virtual bool UsesAnchoredShapeTitleFormatting => true;

    protected ToolGroupedResultItem(bool isSuccess, string shapeId, string title, string description, ResponseType responseType, string errorMessage = null) {
      IsSuccess = isSuccess;
      ShapeId = shapeId;
      Title = title;
      Description = description;
      ResponseType = responseType;
      ErrorMessage = errorMessage;
    }

    /// <summary>
    /// The context's project model helper is used only on the anchored path.
    /// </summary>
    public virtual NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context) {
      if (!UsesAnchoredShapeTitleFormatting) {
        return CreatePlainTitleItem();
      }

      return CreateAnchoredShapeItem(context.ProjectModelHelper);
    }

    /// <summary>
    /// The whole title goes into the prefix with an empty shape name and suffix, so views that join
    /// the three parts show the same text as Title.
    /// </summary>
    private GroupedResultItemViewModel CreatePlainTitleItem() {
      return new GroupedResultItemViewModel {
        Title = Title,
        TitlePrefix = Title,
        ShapeName = String.Empty,
        TitleSuffix = String.Empty,
        Description = IsSuccess ? Description : ErrorMessage,
        IsFailure = DisplayStatus == GroupedResultDisplayStatus.Failure,
        IsWarning = DisplayStatus == GroupedResultDisplayStatus.Warning,
      };
    }

    private GroupedResultItemViewModel CreateAnchoredShapeItem(ProjectModelHelper projectModelHelper) {
      var (titlePrefix, shapeName, titleSuffix) = GetTitleParts(projectModelHelper);

      // Title is the plain join of the three parts, kept next to them for views that render the
      // shape name separately.
      return new GroupedResultItemViewModel {
        Title = $"{titlePrefix}{shapeName}{titleSuffix}",
        TitlePrefix = titlePrefix,
        ShapeName = shapeName,
        TitleSuffix = titleSuffix,
        Description = IsSuccess ? Description : ErrorMessage,
        IsFailure = DisplayStatus == GroupedResultDisplayStatus.Failure,
        IsWarning = DisplayStatus == GroupedResultDisplayStatus.Warning,
      };
    }

    /// <summary>
    /// An unknown shape gives (Title, "", ""). A found shape gives Title wrapped by
    /// TitleForFormatString, then its display name (or Title if that name is null). It also gets a
    /// suffix from OnLayerFormatString when the shape sits on a sub-slide.
    /// </summary>
    private (string TitlePrefix, string ShapeName, string TitleSuffix) GetTitleParts(ProjectModelHelper projectModelHelper) {
      var matchedShape = projectModelHelper.GetShapeFromId(ShapeId);
      var shapeName = matchedShape?.DisplayName ?? Title;
      var titlePrefix = matchedShape != null
        ? String.Format(Resources.TitleForFormatString, Title)
        : Title;
      var titleSuffix = String.Empty;

      // The shape name is cleared for a missing shape so the title is not repeated in the name
      // part.
      if (matchedShape == null) {
        shapeName = String.Empty;
      } else if (matchedShape.Slide is global::Zaldaren.Design.ISubSlide subSlide) {
        titleSuffix = String.Format(Resources.OnLayerFormatString, subSlide.DisplayName);
      }

      return (titlePrefix, shapeName, titleSuffix);
    }
  }

}
