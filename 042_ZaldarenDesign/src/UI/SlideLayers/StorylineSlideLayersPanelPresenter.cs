/*
 * Extends the base presenter for storyline slides with handlers for create, move, duplicate, copy,
 * paste, property edit and dim, each acting on controller.Selected. UpdateView derives the view's
 * visibility and enable flags and its dim value from the current layer selection. It runs after
 * dim changes, on the base presenter's triggers, and when the UI commands raise event code 128.
 * Dispose detaches from the commands before the base releases its language subscription.
 */
using System;
using System.Linq;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.UI.SlideLayers;

public class StorylineSlideLayersPanelPresenter : SlideLayersPanelPresenter, IDisposable
{
    public delegate StorylineSlideLayersPanelPresenter Factory(ISlideLayersView view);

    private readonly ISlideLayerSelection selection;
    private readonly IUserInterfaceCommands commands;

    public StorylineSlideLayersPanelPresenter(ISlideLayersView view, ISlideLayerController controller, ISlideLayerSelection selection, IUserInterfaceCommands commands, ISlideLayersClipboard slideLayersClipboard, IUserInterfaceContext userInterfaceContext) : base(view, controller, selection, slideLayersClipboard, userInterfaceContext)
    {
        this.selection = selection;
        this.commands = commands;

        view.EditProperties += (_, args) => controller.Selected.EditProperties(args.Value);

        // After creating, the first entry of SlideLayers is selected.
        view.New += (_, _) => { controller.Selected.Create(); view.SetSelectedItem(controller.Selected.SlideLayers.First()); };

        view.MoveItemRequested += (_, args) =>
        {
            controller.Selected.MoveItems(args.Item1, args.Item2);
            view.RenderItems(controller.Selected);
        };

        view.Duplicate += (_, args) =>
        {
            var slideLayerManager = controller.Selected;
            slideLayerManager.Duplicate(args.Value);
            view.RenderItems(slideLayerManager);
        };

        view.Copy += (_, args) => controller.Selected.Copy(args.Value);

        view.Paste += (_, _) =>
        {
            controller.Selected.Paste();
            view.RenderItems(controller.Selected);
        };

        view.DimChangeRequested += (_, args) =>
        {
            controller.Selected.SetDim(args.Value);
            UpdateView();
        };

        commands.EventChanged += UiCommandsOnEventChanged;
    }

    /// <summary>
    /// This hides rather than overrides the base Dispose; listing IDisposable again on the class
    /// makes interface calls reach this method.
    /// </summary>
    public new void Dispose()
    {
        commands.EventChanged -= UiCommandsOnEventChanged;
        base.Dispose();
    }


    protected override void UpdateView()
    {
        if (controller.Selected == null)
        {
            return;
        }

        // False for a null or empty selection. Every flag below is combined with it, so the
        // short-circuit keeps Selected from being enumerated when it is null.
        bool hasSelectedItem = selection.Selected?.Any() == true;
        bool hasNoMasterOrLayoutSlide = hasSelectedItem && !selection.Selected.OfType<ISlide>().Any(slide => slide.IsMasterOrLayoutSlide);

        // Each selected IHasRole is mapped to its layer type; the list is empty when nothing is
        // selected.
        var selectedTypes = hasSelectedItem ? selection.Selected.OfType<IHasRole>().Select(SlideLayerHelper.GetType).ToList() : [];

        // Editing needs every selected item to share one type: two items of the same type give a
        // distinct count of 1 (true), while mixed types give 2 (false).
        bool canEdit = hasSelectedItem && selectedTypes.Distinct().Count() == 1;
        bool isFeedbackSelected = hasSelectedItem && selectedTypes.Any(SlideLayerHelper.IsFeedbackMasterOrLayout);
        bool isSlideBaseSelected = hasSelectedItem && selectedTypes.Any(SlideLayerHelper.IsSlideBaseLayerOrSubSlide);

        // A selected feedback master or layout hides the new, delete, duplicate and dim controls.
        view.NewDeleteDuplicateDimVisible = !isFeedbackSelected;
        view.CanEdit = canEdit && (isSlideBaseSelected || isFeedbackSelected);
        // Deleting requires every selected item to be a sub-slide and no selected slide to be a
        // master or layout slide.
        view.CanDelete = hasNoMasterOrLayoutSlide && selection.Selected.All(x => x is ISubSlide);
        // Duplicating requires no master or layout slide, and either no sub-slides selected or no
        // selected slide scorable. For example, a scorable slide selected with a sub-slide
        // disables it.
        view.CanDuplicate = hasNoMasterOrLayoutSlide && (selection.Selected.All(item => item is not ISubSlide) || selection.Selected.OfType<ISlide>().All(slide => !slide.IsScorable));
        view.Dim = controller.Selected.Dim;
    }

    private void UiCommandsOnEventChanged(object? sender, UICommandEventArgs uiCommandEventArgs)
    {
        // Only event code 128 triggers a refresh; all other codes are ignored.
        if (uiCommandEventArgs.EventCode == 128)
        {
            UpdateView();
        }
    }
}
