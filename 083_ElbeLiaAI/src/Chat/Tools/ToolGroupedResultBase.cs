/*
 * Defines the shared behaviour of tool results that are shown as grouped items. A derived result
 * supplies the items and an action type. The block title is chosen from singular or plural
 * resource strings for that action. A group header pairs that title, counted by unique shape ids,
 * with the slide display name that the project model helper gives for the group key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools {

  internal abstract class ToolGroupedResultBase : ToolResults.ToolResult, IToolGroupedResult {
    public abstract IEnumerable<IToolGroupedResultItem> Results { get; }
    public abstract ActionType ActionType { get; }
    public string SlideId { get; }
    public virtual bool UseSlideGrouping => true;
    public virtual int CollapsedItemLimit => 5;
    public virtual bool ShowStagePreview => false;
    public virtual bool ShowSuccessCount { get; protected set; } = true;

    protected ToolGroupedResultBase(string slideId) {
      SlideId = slideId;
    }

    public virtual string GetToolBlockTitle(int itemCount) {
      // Only a count of exactly 1 is singular, so 0 and 2 both pick the plural title.
      var isPlural = itemCount != 1;

      // Action types other than Creating and Modifying get an empty title.
      return ActionType switch {
        ActionType.Creating => isPlural ? Resources.CreatingShapesTitle : Resources.CreatingShapeTitle,
        ActionType.Modifying => isPlural ? Resources.ModifyingShapesTitle : Resources.ModifyingShapeTitle,
        _ => String.Empty,
      };
    }

    public virtual string GetGroupHeaderActionText(int itemCount) {
      return GetToolBlockTitle(itemCount);
    }

    /// <summary>
    /// Counts distinct non-empty shape ids, ignoring case, so a null list gives 0 and ids "A", "a",
    /// "" and "B" give 2.
    /// </summary>
    public virtual int GetTitleItemCount(IReadOnlyList<IToolGroupedResultItem> items) {
      return (items ?? Array.Empty<IToolGroupedResultItem>())
        .Select(item => item.ShapeId)
        .Where(id => !String.IsNullOrEmpty(id))
        .Distinct(StringComparer.OrdinalIgnoreCase)
        .Count();
    }

    /// <summary>
    /// The header text is built from the unique-shape count, so repeated edits to one shape still
    /// read as singular.
    /// </summary>
    public virtual GroupHeaderLinkModel ConfigureGroupHeader(string groupKey, IReadOnlyList<IToolGroupedResultItem> items, ProjectModelHelper projectModelHelper) {
      var actionText = GetGroupHeaderActionText(GetTitleItemCount(items));
      var displayName = projectModelHelper.GetGroupDisplayName(groupKey);
      return GroupHeaderLinkModel.ForSlide(actionText, displayName);
    }
  }

}
