using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.SlideLayers.Args;
using ElbeLia.AI.Chat.Tools.SlideLayers.Results;
using Resources = ElbeLia.AI.Properties.Resources;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

namespace ElbeLia.AI.Chat.Tools.SlideLayers;

/// <summary>
/// Lists and edits the slide layers of one slide as the slide layers panel does: add, rename and
/// set the layer properties, switch the layer being edited, delete, duplicate and reorder. The
/// base layer is the slide itself (baseLayerId = the slide id); layers are listed bottom first.
/// </summary>
[Description("Lists, adds, updates (name and Slide Layer Properties), selects, deletes, duplicates and reorders the slide layers of a slide.")]
internal sealed class ManageSlideLayersTool(ProjectModelHelper projectModelHelper, IStorylineContext storylineContext)
    : SyncToolBase<ManageSlideLayersToolArgs>, ISupportUndo, IToolBeginsOnMainThread
{
    public override ResponseType ResponseType => ResponseType.Update;

    public string UndoActionName => Resources.LayerManagementGroupedResultTitle;

    protected override IToolResult Execute(string toolCallId, ManageSlideLayersToolArgs args, IUndoGroup undoGroup)
    {
        if (string.IsNullOrWhiteSpace(args.SlideId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersSlideIdRequired);
        }

        if (projectModelHelper.GetSlideFromId(args.SlideId)?.RootSlide is not { SubSlides: not null } slide)
        {
            return ToolResult.Failure(ToolFailureMessages.SlideLayerOperationsNotSupportedForSlideType);
        }

        return args.Operation switch
        {
            ManageSlideLayersToolOperation.List => ToolResult.Success(List(slide)),
            ManageSlideLayersToolOperation.Add => Add(slide, args, undoGroup),
            ManageSlideLayersToolOperation.Update => Update(slide, args, undoGroup),
            ManageSlideLayersToolOperation.Select => Select(slide, args),
            ManageSlideLayersToolOperation.Delete => Delete(slide, args, undoGroup),
            ManageSlideLayersToolOperation.Duplicate => Duplicate(slide, args, undoGroup),
            ManageSlideLayersToolOperation.Reorder => Reorder(slide, args, undoGroup),
            _ => ToolResult.Failure(ToolFailureMessages.ManageSlideLayersUnknownOperation),
        };
    }

    private static List<ISubSlide> Layers(ISlide slide) => slide.SubSlides.OrderBy(layer => layer.Index).ToList();

    private static ISubSlide? FindLayer(ISlide slide, string? layerId) =>
        slide.SubSlides.FirstOrDefault(layer => string.Equals(layer.UniqueKey, layerId, StringComparison.Ordinal));

    private static bool IsBase(ISlide slide, string? layerId) => string.Equals(slide.UniqueKey, layerId, StringComparison.Ordinal);

    private static string Format(string format, params object[] values) => string.Format(CultureInfo.InvariantCulture, format, values);

    private static object List(ISlide slide) => new
    {
        BaseLayerId = slide.UniqueKey,
        Layers = Layers(slide).Select((layer, index) => new
        {
            Id = layer.UniqueKey,
            Name = layer.DisplayName,
            StackPositionFromBottomAmongSublayers = index + 1,
            ObjectCount = layer.Shapes.Count,
            LayerSettings = new
            {
                HideOtherSlideLayers = layer.StopOtherSubSlides,
                HideObjectsOnBaseLayer = layer.HideAllDuringExtendedTime,
                HideLayerWhenTimelineFinishes = layer.HideAtTimeEnd,
                AllowSeeking = layer.SeekMode,
                PresentAs = layer.PresentAs,
                LabelShapeId = layer.LabeledBy?.UniqueKey,
                DescriptionShapeId = layer.DescribedBy?.UniqueKey,
                PreventClickingOtherLayers = layer.Modal,
                PauseTimelineOfBaseLayer = layer.PauseMainTimeline,
                WhenRevisiting = layer.ResetMode,
            },
        }).ToArray(),
    };

    private IToolResult Add(ISlide slide, ManageSlideLayersToolArgs args, IUndoGroup undoGroup)
    {
        if (!string.IsNullOrWhiteSpace(args.NewName) && !IsUniqueName(slide, null, args.NewName!))
        {
            return ToolResult.Failure(Format(ToolFailureMessages.SlideLayerNameAlreadyInUseFormat, args.NewName!));
        }

        undoGroup.Add(slide.SubSlides);
        if (slide.TimeManagerController.NewTimeManager() is not ISubSlide layer)
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersCouldNotCreateLayer);
        }

        if (!string.IsNullOrWhiteSpace(args.NewName))
        {
            layer.SetName(args.NewName!.Trim());
        }

        var error = ApplySettings(layer, args.LayerSettings, undoGroup);
        return error is null ? Changed(slide, layer, "Slide layer added.") : ToolResult.Failure(error);
    }

    private IToolResult Update(ISlide slide, ManageSlideLayersToolArgs args, IUndoGroup undoGroup)
    {
        if (string.IsNullOrWhiteSpace(args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersLayerIdRequiredToUpdate);
        }

        if (FindLayer(slide, args.LayerId) is not { } layer)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.SlideLayerIdNotFoundOnSlideFormat, args.LayerId!));
        }

        if (string.IsNullOrWhiteSpace(args.NewName) && args.LayerSettings is null)
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersProvideNewNameOrLayerSettings);
        }

        if (!string.IsNullOrWhiteSpace(args.NewName))
        {
            if (!IsUniqueName(slide, layer, args.NewName!))
            {
                return ToolResult.Failure(Format(ToolFailureMessages.SlideLayerNameAlreadyInUseFormat, args.NewName!));
            }

            undoGroup.Add(layer);
            layer.SetName(args.NewName!.Trim());
        }

        var error = ApplySettings(layer, args.LayerSettings, undoGroup);
        return error is null ? Changed(slide, layer, "Slide layer updated.") : ToolResult.Failure(error);
    }

    private IToolResult Select(ISlide slide, ManageSlideLayersToolArgs args)
    {
        if (!storylineContext.EditingSlide)
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersSelectOnlyWhileEditingSlide);
        }

        if (string.IsNullOrWhiteSpace(args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersLayerIdRequiredForSelect);
        }

        ITimeManager? target = IsBase(slide, args.LayerId) ? slide as ITimeManager : FindLayer(slide, args.LayerId) as ITimeManager;
        if (target is null)
        {
            return IsBase(slide, args.LayerId)
                ? ToolResult.Failure(ToolFailureMessages.ManageSlideLayersCouldNotSelectBaseSlideLayer)
                : ToolResult.Failure(Format(ToolFailureMessages.SlideLayerIdNotFoundIncludeBaseHintFormat, args.LayerId!));
        }

        slide.TimeManagerController.SetSelectedTimeManager(target, TimeManagerChangeReason.Selected);
        return ToolResult.Success(new { SelectedLayerId = args.LayerId });
    }

    private IToolResult Delete(ISlide slide, ManageSlideLayersToolArgs args, IUndoGroup undoGroup)
    {
        if (string.IsNullOrWhiteSpace(args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersLayerIdRequiredForDelete);
        }

        if (IsBase(slide, args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersCannotDeleteBaseLayer);
        }

        if (FindLayer(slide, args.LayerId) is not { } layer)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.SlideLayerIdNotFoundOnSlideFormat, args.LayerId!));
        }

        // A layer with objects is deleted only once the user has confirmed it in the chat.
        if (layer.Shapes.Count > 0 && !args.ConfirmDeleteNonEmptyLayer)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.ManageSlideLayersDeleteNonEmptyLayerBlockedFormat, layer.DisplayName, layer.Shapes.Count));
        }

        var name = layer.DisplayName;
        undoGroup.Add(slide.SubSlides);
        slide.TimeManagerController.DeleteTimeManager((ITimeManager)layer);
        if (slide.SubSlides.Contains(layer))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersCouldNotDeleteLayer);
        }

        return Result(slide, name, "Slide layer deleted.");
    }

    private IToolResult Duplicate(ISlide slide, ManageSlideLayersToolArgs args, IUndoGroup undoGroup)
    {
        if (string.IsNullOrWhiteSpace(args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersLayerIdRequiredForDuplicate);
        }

        if (IsBase(slide, args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersCannotDuplicateBaseLayer);
        }

        if (FindLayer(slide, args.LayerId) is not { } layer)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.SlideLayerIdNotFoundOnSlideFormat, args.LayerId!));
        }

        undoGroup.Add(slide.SubSlides);
        return slide.TimeManagerController.DuplicateTimeManager((ITimeManager)layer) is ISubSlide copy
            ? Changed(slide, copy, "Slide layer duplicated.")
            : ToolResult.Failure(ToolFailureMessages.ManageSlideLayersCouldNotDuplicateLayer);
    }

    private IToolResult Reorder(ISlide slide, ManageSlideLayersToolArgs args, IUndoGroup undoGroup)
    {
        var layers = Layers(slide);
        if (args.OrderedLayerIds is { Length: > 0 } orderedIds)
        {
            if (layers.Count == 0)
            {
                return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderNoSublayers);
            }

            if (orderedIds.Length != layers.Count)
            {
                return ToolResult.Failure(Format(ToolFailureMessages.ManageSlideLayersReorderOrderedCountMismatchFormat, layers.Count));
            }

            if (orderedIds.Distinct(StringComparer.Ordinal).Count() != orderedIds.Length)
            {
                return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderDuplicateLayerIds);
            }

            var ordered = new List<ISubSlide>();
            foreach (var id in orderedIds)
            {
                if (FindLayer(slide, id) is not { } layer)
                {
                    return ToolResult.Failure(Format(ToolFailureMessages.ManageSlideLayersReorderUnknownLayerIdInOrderFormat, id));
                }

                ordered.Add(layer);
            }

            undoGroup.Add(slide.SubSlides);
            for (int index = 0; index < ordered.Count; index++)
            {
                slide.SubSlides.MoveTo(ordered[index], index);
            }

            return Result(slide, slide.DisplayName, "Slide layers reordered.");
        }

        if (args.ReorderStep is not { } step)
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderArgumentsRequired);
        }

        if (string.IsNullOrWhiteSpace(args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderLayerIdRequiredForStep);
        }

        if (IsBase(slide, args.LayerId))
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderBaseLayerNotReorderable);
        }

        if (FindLayer(slide, args.LayerId) is not { } moving)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.ManageSlideLayersReorderLayerNotFoundFormat, args.LayerId!));
        }

        int position = layers.IndexOf(moving);
        bool upwards = step is SlideLayerMoveOperation.Up or SlideLayerMoveOperation.Top;
        if (upwards && position == layers.Count - 1)
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderAlreadyAtTop);
        }

        if (!upwards && position == 0)
        {
            return ToolResult.Failure(ToolFailureMessages.ManageSlideLayersReorderAlreadyAtBottom);
        }

        int target = step switch
        {
            SlideLayerMoveOperation.Top => layers.Count - 1,
            SlideLayerMoveOperation.Bottom => 0,
            SlideLayerMoveOperation.Up => position + 1,
            _ => position - 1,
        };

        undoGroup.Add(slide.SubSlides);
        layers.Remove(moving);
        layers.Insert(target, moving);
        for (int index = 0; index < layers.Count; index++)
        {
            slide.SubSlides.MoveTo(layers[index], index);
        }

        return Changed(slide, moving, "Slide layer moved.");
    }

    private static bool IsUniqueName(ISlide slide, ISubSlide? layer, string name) =>
        !slide.SubSlides.Any(other => !ReferenceEquals(other, layer) &&
                                      string.Equals(other.DisplayName, name.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Writes the patch's Slide Layer Properties; returns the failure message of a patch that can't
    /// be applied (nothing is written then). A label or description shape makes the layer a dialog.
    /// </summary>
    private string? ApplySettings(ISubSlide layer, SlideLayerSettingsPatch? patch, IUndoGroup undoGroup)
    {
        if (patch is null)
        {
            return null;
        }

        bool assignsAccessibilityShape = !string.IsNullOrEmpty(patch.LabelShapeId) || !string.IsNullOrEmpty(patch.DescriptionShapeId);
        if (assignsAccessibilityShape && patch.PresentAs == SlideLayerPresentAs.Layer)
        {
            return ToolFailureMessages.ManageSlideLayersAccessibilityShapesRequireDialogPresentAs;
        }

        IShape? label = null;
        IShape? description = null;
        if (!string.IsNullOrEmpty(patch.LabelShapeId) && (label = projectModelHelper.GetShapeFromId(patch.LabelShapeId)) is null)
        {
            return ToolFailureMessages.ManageSlideLayersCouldNotUpdateLayer;
        }

        if (!string.IsNullOrEmpty(patch.DescriptionShapeId) && (description = projectModelHelper.GetShapeFromId(patch.DescriptionShapeId)) is null)
        {
            return ToolFailureMessages.ManageSlideLayersCouldNotUpdateLayer;
        }

        undoGroup.Add(layer);
        ProjectModelHelper.SetProperty(patch.HideOtherSlideLayers, v => layer.StopOtherSubSlides = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(patch.HideObjectsOnBaseLayer, v => layer.HideAllDuringExtendedTime = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(patch.HideLayerWhenTimelineFinishes, v => layer.HideAtTimeEnd = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(patch.AllowSeeking, v => layer.SeekMode = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(patch.PreventClickingOtherLayers, v => layer.Modal = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(patch.PauseTimelineOfBaseLayer, v => layer.PauseMainTimeline = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(patch.WhenRevisiting, v => layer.ResetMode = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(assignsAccessibilityShape ? SlideLayerPresentAs.Dialog : patch.PresentAs, v => layer.PresentAs = v.GetValueOrDefault());

        // An empty id clears the shape; a missing one leaves it.
        if (patch.LabelShapeId is not null)
        {
            layer.LabeledBy = label;
        }

        if (patch.DescriptionShapeId is not null)
        {
            layer.DescribedBy = description;
        }

        return null;
    }

    private IToolResult Changed(ISlide slide, ISubSlide layer, string description) =>
        Result(slide, layer.DisplayName, description, layer.UniqueKey);

    private IToolResult Result(ISlide slide, string title, string description, string? layerId = null) =>
        new SlideLayerManagementGroupedResult(
            true,
            new { Result = description, LayerId = layerId, Layers = List(slide) },
            slide.UniqueKey,
            [new SlideLayerModificationResultItem(true, null, title, description, ResponseType)]);
}
