/*
 * Connects a slide-layers view to the layer controller. View events for delete, select, rename,
 * drag-drop, context menu, visibility lock and focus are passed to controller.Selected, and the
 * view is re-rendered. When the controller's selection changes, the presenter moves its
 * SubSlidesChanged and ThumbnailChanged handlers from the slide held in currentSlide to the new
 * one and renders it. Layer selection changes are mapped back to the matching layer objects by
 * identifier. UpdateView is an empty hook that subclasses override to refresh command state, and a
 * display-language subscription re-renders until Dispose releases it.
 */
using System;
using System.Linq;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.UI.SlideLayers;

public abstract class SlideLayersPanelPresenter : IDisposable
{
    protected readonly ISlideLayersView view;
    protected readonly ISlideLayerController controller;
    /// <summary>
    /// The slide whose events are currently subscribed, kept so the next selection change can
    /// detach them; null until the first controller selection change.
    /// </summary>
    protected ISlideLayerManager? currentSlide;

    /// <summary>
    /// Subscription for observing display language changes.
    /// </summary>
    private IDisposable? displayLanguageChangedSubscription;

    protected SlideLayersPanelPresenter(ISlideLayersView view, ISlideLayerController controller,
        ISlideLayerSelection slideLayerSelection, ISlideLayersClipboard slideLayersClipboard,
        IUserInterfaceContext userInterfaceContext)
    {
        this.view = view;
        this.controller = controller;

        view.Delete += (_, args) => DeleteLayer(args.Value);

        view.SelectionChangeRequested += (_, args) => controller.Selected.SetSelection(args.Value);

        view.EditName += (_, args) =>
        {
            // A duplicate name shows a dialog and returns without calling EndNameEdit, so the
            // inline edit stays open for the user to correct.
            if (!controller.Selected.IsUniqueLayerName(args.Item1, args.Item2))
            {
                view.ShowDialog(DialogType.SlideLayerNameMustBeUnique);
                return;
            }

            controller.Selected.SetName(args.Item1, args.Item2);
            view.EndNameEdit();
            view.RenderItems(controller.Selected);
        };


        view.DragDropSlideLayer += (_, args) =>
        {
            controller.Selected.MoveItems(args.SelectedItems, args.DropTarget);
            view.RenderItems(controller.Selected);
        };

        //It's important we listen for when something is added, removed, moved or renamed.
        controller.SelectionChanged += (_, _) =>
        {
            // Closes any open inline rename before the panel switches to another slide.
            view.EndNameEdit();

            // Unsubscribe from the old slide
            if (currentSlide != null)
            {
                currentSlide.SubSlidesChanged -= UpdateItemsAndView;
                currentSlide.ThumbnailChanged -= SelectedOnThumbnailChanged;
            }

            currentSlide = controller.Selected;

            // Subscribe to the new slide
            currentSlide.SubSlidesChanged += UpdateItemsAndView;
            currentSlide.ThumbnailChanged += SelectedOnThumbnailChanged;

            view.RenderItems(currentSlide);
            // Ensure the UI commands are updated when slide layers are loaded or events occur
            UpdateView();
        };
        slideLayerSelection.SelectionChanged += (_, args) =>
        {
            // Each selected item must have a layer in the current slide whose Identifier equals
            // its Guid, because First throws when none matches. An empty selection falls back to
            // the slide's first layer, so the view always gets at least one selected item.
            var selected = args.Value.Any()
                ? args.Value.Select(slideBase => controller.Selected.SlideLayers.First(layer => layer.Identifier == slideBase.Guid))
                    .ToArray()
                : [controller.Selected.SlideLayers.First()];
            view.SetSelectedItems(selected);
            // The null-conditional call skips the visibility update until a slide has been tracked
            // by a controller selection change.
            currentSlide?.UpdateVisibleLayers();
            UpdateView();
        };

        view.ShowContextMenu += (_, args) =>
        {
            // args.Value is the callback that opens the menu, and it runs only when the current
            // selection can be deleted.
            if (controller.Selected.CanDeleteSelection) args.Value();
        };

        // The panel's clipboard context is bound only while the view has focus; losing focus
        // clears the binding.
        view.GotFocus += (_, _) => userInterfaceContext.ClipboardBinding = slideLayersClipboard.ClipboardContext;
        view.LostFocus += (_, _) => userInterfaceContext.ClipboardBinding = null;

        view.ToggleVisibilityLock += (_, args) =>
        {
            controller.Selected.ToggleVisibilityLock(args.Value);
            controller.Selected.UpdateVisibleLayers();
            view.RenderItems(controller.Selected);
        };

        // A language change re-renders through UpdateItemsAndView, with currentSlide as the
        // sender, because that method casts its sender to ISlideLayerManager.
        displayLanguageChangedSubscription = ApplicationDispatcher.Messages
            .Observe(typeof(Globalization.Translation.Messages.DisplayLanguageUpdated))
            .Subscribe(_ =>
            {
                if (currentSlide != null)
                {
                    UpdateItemsAndView(currentSlide, EventArgs.Empty);
                }
            });
    }

    public void Dispose()
    {
        // Setting the field to null means a second Dispose call does nothing.
        displayLanguageChangedSubscription?.Dispose();
        displayLanguageChangedSubscription = null;
    }

    protected void DeleteLayer(System.Collections.Generic.IEnumerable<ISlideLayer> items)
    {
        controller.Selected.Delete(items);
        view.Invalidate(true);
    }

    protected virtual void UpdateView()
    {
    }

    private void UpdateItemsAndView(object? sender, EventArgs eventArgs)
    {
        // Slide events may arrive off the UI thread. When the view is a Windows Forms control that
        // needs invoking, the call is queued to the control's thread with the same arguments and
        // this pass returns.
        if (view is System.Windows.Forms.Control control && control.InvokeRequired)
        {
            control.BeginInvoke(new Action<object?, EventArgs>(UpdateItemsAndView), sender, eventArgs);
            return;
        }

        // Update the actual items in the panel
        var slideLayerManager = (ISlideLayerManager)sender!;
        view.RenderItems(slideLayerManager);
        UpdateView();
    }

    private void SelectedOnThumbnailChanged(object? sender, ITimeManager timemanager)
    {
        if (view is System.Windows.Forms.Control control && control.InvokeRequired)
        {
            control.BeginInvoke(new Action<object?, ITimeManager>(SelectedOnThumbnailChanged),
                sender, timemanager);
            return;
        }

        // Renders the controller's current selection rather than the sender, and does nothing when
        // no slide is selected.
        var selected = controller.Selected;
        if (selected == null)
        {
            return;
        }

        view.RenderItems(selected);
    }
}
