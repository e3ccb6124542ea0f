using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using DesignResources = Zaldaren.Design.Properties.Resources;
using SharedResources = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.UI.SlideLayers
{
    /// <summary>
    /// The layers of one slide as the layers panel shows and edits them: the newest layer first and
    /// the slide's own base layer last. The edits go through the slide's time manager controller
    /// (its undo steps); the layer selection follows the slide's selected time managers. With no
    /// slide (a scene or nothing selected) there are no layers and nothing to edit.
    /// </summary>
    public sealed class SlideLayerManager : ISlideLayerManager
    {
        private readonly ITimeManagerController? slide;
        private readonly ISlideLayerSelection selection;
        private readonly ICommand? propertiesCommand;
        private readonly IUndoManager? undoManager;
        private readonly Dictionary<Guid, Image> thumbnails = new Dictionary<Guid, Image>();
        private readonly HashSet<Guid> pendingThumbnails = new HashSet<Guid>();

        public event EventHandler? SubSlidesChanged;

        public event TimeManagerHandler? ThumbnailChanged;

        public SlideLayerManager(ITimeManagerController? slide, ISlideLayerSelection selection, ICommand? propertiesCommand, IUndoManager? undoManager)
        {
            this.slide = slide;
            this.selection = selection;
            this.propertiesCommand = propertiesCommand;
            this.undoManager = undoManager;

            if (slide != null)
            {
                slide.TimeManagerAdded += OnLayersChanged;
                slide.TimeManagerRemoved += OnLayersChanged;
                slide.TimeManagerNameChanged += OnLayersChanged;
                slide.TimeManagerPasted += OnLayersPasted;
                slide.TimeManagerVisibilityChanged += OnBackgroundVisibilityChanged;
                slide.TimeManagerThumbnailChanged += OnThumbnailChanged;
                slide.SelectedTimeManagerChanged += OnSelectedTimeManagerChanged;
                selection.Select(SelectedTimeManagers());
            }
        }

        public bool CanDeleteSelection => selection.Selected.Any() && selection.Selected.All(timeManager => timeManager is ISubSlide);

        public bool Dim => slide?.BackgroundTimeManagerVisibility == BackgroundTimeManagerVisibilityState.Transparent;

        public IEnumerable<ISlideLayer> SlideLayers => OrderedTimeManagers().Select(CreateSlideLayer).ToList();

        public void Create()
        {
            slide?.NewTimeManager();
            OnSubSlidesChanged();
        }

        public void Delete(IEnumerable<ISlideLayer> items)
        {
            var layers = TimeManagersOf(items).OfType<ISubSlide>().Cast<ITimeManager>().ToList();
            if (slide == null || layers.Count == 0 || !ConfirmDelete(layers.Count > 1))
            {
                return;
            }

            slide.DeleteTimeManagers(layers);
            OnSubSlidesChanged();
        }

        /// <summary>
        /// Top and Bottom take the layers to the top or the bottom of the panel's list (above the base
        /// layer), keeping their order; Up and Down move each one place.
        /// </summary>
        public void MoveItems(SlideLayerMoveOperation moveOperation, IEnumerable<ISlideLayer> items)
        {
            var subSlides = (slide as ISlide)?.SubSlides;
            var layers = TimeManagersOf(items).OfType<ISubSlide>().ToList();
            if (subSlides == null || layers.Count == 0)
            {
                return;
            }

            // The panel lists the layers in the reverse order of the slide's collection.
            var byIndex = layers.OrderBy(subSlides.IndexOf).ToList();
            Move(subSlides, () =>
            {
                switch (moveOperation)
                {
                    case SlideLayerMoveOperation.Top:
                        byIndex.ForEach(layer => subSlides.MoveTo(layer, subSlides.Count - 1));
                        break;
                    case SlideLayerMoveOperation.Bottom:
                        Enumerable.Reverse(byIndex).ToList().ForEach(layer => subSlides.MoveTo(layer, 0));
                        break;
                    case SlideLayerMoveOperation.Up:
                        Enumerable.Reverse(byIndex).ToList().ForEach(layer => subSlides.MoveTo(layer, Math.Min(subSlides.IndexOf(layer) + 1, subSlides.Count - 1)));
                        break;
                    case SlideLayerMoveOperation.Down:
                        byIndex.ForEach(layer => subSlides.MoveTo(layer, Math.Max(subSlides.IndexOf(layer) - 1, 0)));
                        break;
                }
            });
        }

        /// <summary>
        /// dropTargetIndex counts in the panel's list, whose first item is the top layer.
        /// </summary>
        public void MoveItems(IEnumerable<ISlideLayer> items, int dropTargetIndex)
        {
            var subSlides = (slide as ISlide)?.SubSlides;
            var layers = TimeManagersOf(items).OfType<ISubSlide>().ToList();
            if (subSlides == null || layers.Count == 0)
            {
                return;
            }

            var panelOrder = OrderedTimeManagers().OfType<ISubSlide>().ToList();
            var moving = panelOrder.Where(layers.Contains).ToList();
            var staying = panelOrder.Where(layer => !layers.Contains(layer)).ToList();
            int insertAt = Math.Max(0, Math.Min(dropTargetIndex - panelOrder.Take(dropTargetIndex).Count(layers.Contains), staying.Count));
            staying.InsertRange(insertAt, moving);
            Move(subSlides, () =>
            {
                // The panel's order, bottom layer first, is the collection's order.
                var newOrder = Enumerable.Reverse(staying).ToList();
                for (int index = 0; index < newOrder.Count; index++)
                {
                    subSlides.MoveTo(newOrder[index], index);
                }
            });
        }

        public void Duplicate(IEnumerable<ISlideLayer> items)
        {
            slide?.DuplicateTimeManagers(TimeManagersOf(items));
            OnSubSlidesChanged();
        }

        public void SetName(ISlideLayer item, string name)
        {
            var timeManager = TimeManagersOf(new[] { item }).FirstOrDefault();
            if (timeManager != null && !string.Equals(timeManager.Name, name, StringComparison.Ordinal))
            {
                timeManager.Name = name;
                OnSubSlidesChanged();
            }
        }

        public bool IsUniqueLayerName(ISlideLayer item, string name) =>
            !OrderedTimeManagers().Any(timeManager => timeManager.Guid != item.Identifier &&
                string.Equals(timeManager.Name?.Trim(), name?.Trim(), StringComparison.CurrentCultureIgnoreCase));

        /// <summary>
        /// On the stage, a layer shows while it is selected or its visibility is locked on; the base
        /// layer always shows.
        /// </summary>
        public void UpdateVisibleLayers()
        {
            var selected = new HashSet<ITimeManager>(selection.Selected);
            foreach (var timeManager in OrderedTimeManagers())
            {
                timeManager.TimeManagerVisible = ReferenceEquals(timeManager, slide) || selected.Contains(timeManager) || timeManager.TimeManagerVisibilityLocked;
            }
        }

        public void SetVisibility(IEnumerable<ISlideLayer> items, bool visibility)
        {
            foreach (var timeManager in TimeManagersOf(items))
            {
                timeManager.TimeManagerVisible = visibility;
            }

            OnSubSlidesChanged();
        }

        public void SetSelection(IEnumerable<ISlideLayer> selectedItems)
        {
            var timeManagers = TimeManagersOf(selectedItems);
            if (slide == null || timeManagers.Count == 0)
            {
                return;
            }

            slide.SetSelectedTimeManagers(timeManagers, TimeManagerChangeReason.Selected);
        }

        public void SetDim(bool dimmed)
        {
            if (slide != null)
            {
                slide.BackgroundTimeManagerVisibility = dimmed ? BackgroundTimeManagerVisibilityState.Transparent : BackgroundTimeManagerVisibilityState.Show;
            }
        }

        public void Copy(IEnumerable<ISlideLayer> items)
        {
            var timeManagers = TimeManagersOf(items);
            if (slide == null || timeManagers.Count == 0)
            {
                return;
            }

            if (timeManagers.All(timeManager => timeManager is ISubSlide))
            {
                slide.CopySubSlides(timeManagers);
            }
            else
            {
                // The base layer is the slide itself, which goes to the slide clipboard.
                slide.CopyTimeManager(timeManagers[0]);
            }
        }

        public void Paste()
        {
            if (slide?.CanPasteTimeManager == true)
            {
                slide.PasteTimeManager();
                OnSubSlidesChanged();
            }
        }

        /// <summary>
        /// The layer properties command works on the selected layers, so they are selected first.
        /// </summary>
        public void EditProperties(IEnumerable<ISlideLayer> items)
        {
            SetSelection(items);
            if (propertiesCommand != null)
            {
                propertiesCommand.Update();
                if (propertiesCommand.Enabled)
                {
                    propertiesCommand.Execute();
                    OnSubSlidesChanged();
                }
            }
        }

        public void ToggleVisibilityLock(ISlideLayer slideLayer)
        {
            var timeManager = TimeManagersOf(new[] { slideLayer }).FirstOrDefault();
            if (timeManager != null)
            {
                timeManager.TimeManagerVisibilityLocked = !timeManager.TimeManagerVisibilityLocked;
            }
        }

        public void Dispose()
        {
            if (slide != null)
            {
                slide.TimeManagerAdded -= OnLayersChanged;
                slide.TimeManagerRemoved -= OnLayersChanged;
                slide.TimeManagerNameChanged -= OnLayersChanged;
                slide.TimeManagerPasted -= OnLayersPasted;
                slide.TimeManagerVisibilityChanged -= OnBackgroundVisibilityChanged;
                slide.TimeManagerThumbnailChanged -= OnThumbnailChanged;
                slide.SelectedTimeManagerChanged -= OnSelectedTimeManagerChanged;
            }

            lock (thumbnails)
            {
                foreach (var image in thumbnails.Values)
                {
                    image.Dispose();
                }

                thumbnails.Clear();
                pendingThumbnails.Clear();
            }
        }

        /// <summary>
        /// The slide's layers, newest (top) first, then the base layer.
        /// </summary>
        private List<ITimeManager> OrderedTimeManagers()
        {
            if (slide == null)
            {
                return new List<ITimeManager>();
            }

            var timeManagers = slide.GetTimeManagers();
            var layers = timeManagers.Where(timeManager => !ReferenceEquals(timeManager, slide)).Reverse().ToList();
            if (timeManagers.Any(timeManager => ReferenceEquals(timeManager, slide)))
            {
                layers.Add(slide);
            }

            return layers;
        }

        private List<ITimeManager> TimeManagersOf(IEnumerable<ISlideLayer> items)
        {
            var identifiers = new HashSet<Guid>((items ?? Enumerable.Empty<ISlideLayer>()).Select(item => item.Identifier));
            return OrderedTimeManagers().Where(timeManager => identifiers.Contains(timeManager.Guid)).ToList();
        }

        private IEnumerable<ITimeManager> SelectedTimeManagers() =>
            slide?.SelectedTimeManagers?.Where(timeManager => timeManager != null).ToList() ?? new List<ITimeManager>();

        private ISlideLayer CreateSlideLayer(ITimeManager timeManager)
        {
            var type = timeManager is IHasRole hasRole
                ? SlideLayerHelper.GetType(hasRole)
                : ReferenceEquals(timeManager, slide) ? SlideLayerType.SlideBaseLayer : SlideLayerType.SubSlide;
            return new SlideLayer(
                timeManager.Guid,
                timeManager.Name,
                timeManager.TimeManagerVisible,
                timeManager.TimeManagerVisibilityLocked,
                (size, thumbnailReady) => GetThumbnail(timeManager, size, thumbnailReady),
                timeManager.HasProperties,
                slide != null && SlideLayerHelper.IsBaseLayer(timeManager, slide),
                (timeManager as ISubSlideProperties)?.PresentAs ?? SlideLayerPresentAs.Layer,
                type);
        }

        /// <summary>
        /// A thumbnail made before (and not changed since) comes at once; otherwise it is made in the
        /// background, and thumbnailReady is called when it can be asked for again.
        /// </summary>
        private Image? GetThumbnail(ITimeManager timeManager, int size, Action thumbnailReady)
        {
            lock (thumbnails)
            {
                if (thumbnails.TryGetValue(timeManager.Guid, out var image) && Math.Max(image.Width, image.Height) >= size)
                {
                    return image;
                }

                if (!pendingThumbnails.Add(timeManager.Guid))
                {
                    return null;
                }
            }

            var factory = timeManager.GetThumbnail();
            if (factory == null)
            {
                lock (thumbnails)
                {
                    pendingThumbnails.Remove(timeManager.Guid);
                }

                return null;
            }

            factory.BeginGetThumbnail(result =>
            {
                Image? made = null;
                try
                {
                    using (var thumbnail = factory.EndGetThumbnail(result))
                    {
                        made = thumbnail?.Image == null ? null : new Bitmap(thumbnail.Image);
                    }
                }
                catch (Exception exception) when (exception is InvalidOperationException || exception is ObjectDisposedException || exception is ArgumentException)
                {
                    made = null;
                }

                lock (thumbnails)
                {
                    pendingThumbnails.Remove(timeManager.Guid);
                    if (made != null)
                    {
                        thumbnails[timeManager.Guid] = made;
                    }
                }

                if (made != null)
                {
                    thumbnailReady?.Invoke();
                }
            }, size, Guid.NewGuid());
            return null;
        }

        private void Move(ISubSlides subSlides, Action move)
        {
            using (var undoGroup = (undoManager ?? subSlides.UndoManager)?.BeginUndoGrouping(DesignResources.MoveSlideLayersHistory))
            {
                undoGroup?.Add(subSlides);
                move();
            }

            OnSubSlidesChanged();
        }

        /// <summary>
        /// Asked unless the user turned the question off or the caller deletes without asking.
        /// </summary>
        private static bool ConfirmDelete(bool multiple)
        {
            if (SlideLayerDeleteConfirmationScope.IsSuppressed || !Workspace.ConfirmSlideLayerDelete)
            {
                return true;
            }

            bool dontAskAgain = false;
            var result = MessageBoxEx.Show(
                multiple ? DesignResources.ConfirmDeleteMultipleLayers : DesignResources.ConfirmDeleteLayer,
                multiple ? DesignResources.DeleteSlideLayersDialogTitle : DesignResources.DeleteSlideLayerDialogTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning,
                ref dontAskAgain,
                SharedResources.DontAskAgain);
            if (result != DialogResult.Yes)
            {
                return false;
            }

            Workspace.ConfirmSlideLayerDelete = !dontAskAgain;
            return true;
        }

        private void OnLayersChanged(object sender, ITimeManager timeManager) => OnSubSlidesChanged();

        private void OnLayersPasted(object sender, TypedEventArgs<IEnumerable<ITimeManager>> e) => OnSubSlidesChanged();

        private void OnBackgroundVisibilityChanged(object sender, BackgroundTimeManagerVisibilityState visibility) => OnSubSlidesChanged();

        private void OnThumbnailChanged(object sender, ITimeManager timeManager)
        {
            // The panel may still draw the old picture; it is dropped from the cache, not disposed.
            lock (thumbnails)
            {
                thumbnails.Remove(timeManager.Guid);
            }

            ThumbnailChanged?.Invoke(this, timeManager);
        }

        private void OnSelectedTimeManagerChanged(object sender, ITimeManager timeManager, TimeManagerChangeReason reason) =>
            selection.Select(SelectedTimeManagers());

        private void OnSubSlidesChanged() => SubSlidesChanged?.Invoke(this, EventArgs.Empty);
    }
}
