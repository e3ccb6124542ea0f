/*
 * Presents the properties of the selected slide layers in a properties view and turns the view's
 * change requests into undoable edits. A selection arrives through SelectionChanged or
 * SetSelectedSlides and is narrowed to the items that expose layer properties. Each value property
 * reduces those items to one nullable value through GetConsistentValue. The label and shape
 * properties answer only when exactly one layer is selected. Every view request writes its value
 * to all selected layers inside one undo group. UpdateData pushes the whole set of values back to
 * the view after selection changes, some edits, and dispatched undo, redo, layer and shape
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using ElbeLia.Forms;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Controls.Dials;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;
using TextBox = Zaldaren.Design.Shapes.TextBox;
using Zaldaren;

namespace ElbeLia.Presenters
{
    internal sealed class SubSlidePropertiesPresenter : DisposableBase
    {
        /// <summary>
        /// This is a deferred query over the stored array, so every Count, First or Select call
        /// runs the type filter again. It starts empty so that the properties can be read before
        /// any selection arrives.
        /// </summary>
        private IEnumerable<ISubSlideProperties> selectedSlides = Enumerable.Empty<ISubSlideProperties>();
        private readonly ISlideLayerPropertiesView view;
        private readonly ISlideLayerSelection slideLayerSelection;
        private readonly IDisposable slideChangedSub;
        /// <summary>
        /// Lazy, so the provider is created only when SetValue first reaches UndoManager, that is,
        /// on the first edit.
        /// </summary>
        private readonly Lazy<IUndoManagerProvider> undoManagerProvider;

        public string Title
        {
            get
            {
                // GetValueOrDefault maps a null result to false, so the defaults title appears
                // only when the reduced value is true.
                var resource = this.GetValue(SlideLayerHelper.IsFeedbackMasterOrLayout).GetValueOrDefault()
                    ? Resources.SlideLayerDefaults
                    : Resources.SlideLayerProperties;
                return resource;
            }
        }

        public ResetMode? ResetMode => GetValue(slide => slide.ResetMode);

        public SeekMode? SeekMode => GetValue(slide => slide.SeekMode);

        public SlideLayerPresentAs? PresentAs => GetValue(slide => slide.PresentAs);

        /// <summary>
        /// Yields null unless exactly one layer is selected, so a mixed selection shows no label
        /// shape.
        /// </summary>
        public IShape LabeledBy => GetObjectFromSingleSlide(slide => slide.LabeledBy);

        public IShape DescribedBy => GetObjectFromSingleSlide(slide => slide.DescribedBy);

        public IEnumerable<IShape> TextBoxShapes
        {
            get
            {
                // Zero or several selected layers give null rather than an empty list.
                if (NumberOfSelectedSubSlides != 1)
                    return null;
            
                var slide = selectedSlides.First();
            
                var isMasterOrLayout = SlideLayerHelper.IsFeedbackMasterOrLayout(slide);

                var tabOrdered = slide as ITabOrderedObjectContainer;
                // The base container is the first that applies: a sub slide's parent slide, a
                // layout's master slide, or the master slide itself.
                var baseSlideTabOrdered = (slide as ISubSlide)?.Slide as ITabOrderedObjectContainer ??
                                          (slide as ILayout)?.MasterSlide as ITabOrderedObjectContainer ??
                                          (slide as IMasterSlide) as ITabOrderedObjectContainer;
            
                // If either the layer or its base is not tab-ordered, there is no order to
                // compute, and the property yields null.
                if (tabOrdered == null || baseSlideTabOrdered == null)
                    return null;

                // Only layer shapes are gathered; the base-slide and layout lists stay empty. (The
                // gatherer here takes no flags for locked shapes: a master's or layout's layer
                // offers all its slide shapes.)
                var collection = new TabOrderShapeCollection
                {
                    ShapesOnBaseSlide = new List<TabOrderShape>(),
                    ShapesOnLayout = new List<TabOrderShape>(),
                    ShapesOnLayers = TabOrderShapeGatherer.GetShapesOnLayers(
                        new List<ITabOrderedObjectContainer> { tabOrdered },
                        baseSlideTabOrdered,
                        includeLayout: false),
                    ShapesOnLayoutLayers = new IList<TabOrderShape>[0],
                };
            
                // The tab order mode is derived from the gathered collection and then decides how
                // the sorter orders it.
                var mode = TabOrderModeProcessor.DetermineTabOrderMode(collection);

                // The result is lazy: it sorts in tab order, maps each entry to its shape, and
                // keeps only accessible plain text boxes.
                return TabOrderShapeSorter.GetOrderedShapes(collection, mode)
                    .Select(tabOrderShape => tabOrderShape.GetShape())
                    .Where(IsAccessibleLabel);
            }
        }

        public SlideLayerType? SlideLayerType => GetValue(SlideLayerHelper.GetType);
        
        /// <summary>
        /// Counting re-runs the selection filter on each call.
        /// </summary>
        public int NumberOfSelectedSubSlides => selectedSlides.Count();

        public bool? HideAtTimeEnd => GetValue(slide => slide.HideAtTimeEnd);
        
        public bool? Modal => GetValue(slide => slide.Modal);
        
        public bool? PauseMainTimeline => GetValue(slide => slide.PauseMainTimeline);
        
        public bool? StopOtherSubSlides => GetValue(slide => slide.StopOtherSubSlides);
        
        public bool? HideAllDuringExtendedTime => GetValue(slide => slide.HideAllDuringExtendedTime);

        /// <summary>
        /// The first read forces the Lazy provider.
        /// </summary>
        private IUndoManager UndoManager => undoManagerProvider.Value.UndoManager;

        public SubSlidePropertiesPresenter(ISlideLayerSelection slideLayerSelection, ISlideLayerPropertiesView view, Lazy<IUndoManagerProvider> undoManagerProvider, IMessageDispatcher messageDispatcher)
        {
            this.view = view;
            this.undoManagerProvider = undoManagerProvider;
            this.slideLayerSelection = slideLayerSelection;

            view.RequestResetModeChange += ViewOnRequestResetModeChange;
            view.RequestSeekModeChange += ViewOnRequestSeekModeChange;
            view.RequestPresentAsChange += ViewOnRequestPresentAsChange;
            view.RequestLabeledByChange += ViewOnRequestLabeledByChange;
            view.RequestDescribedByChange += ViewOnRequestDescribedByChange;
            view.RequestHideAtTimeEndChange += ViewOnRequestHideAtTimeEndChange;
            view.RequestModalChange += ViewOnRequestModalChange;
            view.RequestPauseMainTimelineChange += ViewOnRequestPauseMainTimelineChange;
            view.RequestStopOtherSubSlidesChange += ViewOnRequestStopOtherSubSlidesChange;
            view.RequestHideAllDuringExtendedTimeChange += ViewOnRequestHideAllDuringExtendedTimeChange;

            // A selection change replaces the selected layers, re-enables or disables the view,
            // and refreshes it.
            slideLayerSelection.SelectionChanged += SelectedTimeManagerChanged;
            // Without a main form no message subscription exists and slideChangedSub stays null,
            // which is why disposal uses a null-conditional call.
            if (MainFormBase.Current != null)
                slideChangedSub = messageDispatcher.Observe(
                    typeof(AfterUndo), 
                    typeof(AfterRedo),
                    typeof(SubSlidePropertiesMessages.PresentAsChanged),
                    typeof(SubSlidePropertiesMessages.LayerPropertiesChanged),
                    typeof(Shape.Messages.Removed),
                    typeof(SlideBase.Messages.ShapeAdded))
                    .ObserveOn(MainFormBase.Current)
                    .Subscribe(_ => UpdateData());
        }

        /// <summary>
        /// A shape qualifies only if it is accessible and is a TextBox that is none of the listed
        /// control types. For example, a ButtonShape that passes the TextBox test is still
        /// rejected. The &amp;&amp; checks IsAccessible before the type tests.
        /// </summary>
        private static bool IsAccessibleLabel(IShape shape)
        {
            var isLabelOldModel = new Func<IShape, bool>(s => s is TextBox tb
                                                              && !(tb is ButtonShape)
                                                              && !(tb is RadioButtonShape)
                                                              && !(tb is CheckBoxShape)
                                                              && !(tb is DialShape)
                                                              && !(tb is SliderShape)
                                                              && !(tb is TextEntry)
                                                              && !(tb is ClickableAreaOvalShape)
                                                              && !(tb is ClickableAreaRectangleShape)
                                                              && !(tb is ClickableAreaFreeformShape));
            return shape.IsAccessible && isLabelOldModel(shape);
        }

        private void SelectedTimeManagerChanged(object sender, EventArgs<IEnumerable<ITimeManager>> eventArgs)
        {
            SetSelectedSlides(eventArgs.Value);
        }

        protected override void DisposeManagedResources()
        {
            // The message subscription is disposed first, so no queued UpdateData runs against a
            // presenter being torn down.
            slideChangedSub?.Dispose();
            slideLayerSelection.SelectionChanged -= SelectedTimeManagerChanged;
            view.RequestHideAllDuringExtendedTimeChange -= ViewOnRequestHideAllDuringExtendedTimeChange;
            view.RequestStopOtherSubSlidesChange -= ViewOnRequestStopOtherSubSlidesChange;
            view.RequestPauseMainTimelineChange -= ViewOnRequestPauseMainTimelineChange;
            view.RequestModalChange -= ViewOnRequestModalChange;
            view.RequestHideAtTimeEndChange -= ViewOnRequestHideAtTimeEndChange;
            view.RequestSeekModeChange -= ViewOnRequestSeekModeChange;
            view.RequestResetModeChange -= ViewOnRequestResetModeChange;
            view.RequestPresentAsChange -= ViewOnRequestPresentAsChange;
            view.RequestLabeledByChange -= ViewOnRequestLabeledByChange;
            view.RequestDescribedByChange -= ViewOnRequestDescribedByChange;
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        public void Show(IWin32Window owner)
        {
            // The visibility check keeps repeated Show calls from showing the view again.
            if (!view.Visible)
                view.Show(owner);
        }

        public void SetSelectedSlides(IEnumerable<ITimeManager> subSlides)
        {
            // An incoming array is reused as is; any other sequence is copied once, so the type
            // checks below do not enumerate the source again.
            var array = subSlides as ITimeManager[] ?? subSlides.ToArray();
            selectedSlides = array.OfType<ISubSlideProperties>().Where(slide => slide != null);

            // This flag is true only when the selection has at least one ISlide and no layout or
            // master slide.
            var slidesOrLayouts = array
                .OfType<ISlide>()
                .Any() && !array.OfType<ILayout>().Any() && !array.OfType<IMasterSlide>().Any();

            // Worked cases: a single layer enables the view; a lone slide disables it; a slide
            // plus a layout enables it because the flag turns false; an empty selection disables
            // it.
            if (!slidesOrLayouts && array.Length != 0)
                view.Enable();
            else
                view.Disable();

            // The view is refreshed even when disabled, so it never shows values from the previous
            // selection.
            UpdateData();
        }

        /// <summary>
        /// The mode is written to every selected layer as one undo step, and the view is refreshed
        /// at once afterwards.
        /// </summary>
        private void ViewOnRequestResetModeChange(object sender, EventArgs<ResetMode> eventArgs)
        {
            SetValue(
                Resources.ResetModeChangeTransactionName,
                slide => slide.ResetMode = eventArgs.Value);
            UpdateData();
        }

        private void ViewOnRequestSeekModeChange(object sender, EventArgs<SeekMode> eventArgs)
        {
            SetValue(
                Resources.SeekModeChangeTransactionName,
                slide => slide.SeekMode = eventArgs.Value);
            UpdateData();
        }

        private void ViewOnRequestPresentAsChange(object sender, EventArgs<SlideLayerPresentAs> eventArgs)
        {
            SetValue(
                Zaldaren.Design.Properties.Resources.PresentAsChangeTransactionName,
                slide => slide.PresentAs = eventArgs.Value);
            UpdateData();
        }

        /// <summary>
        /// Unlike the three mode handlers, this one and those below call no UpdateData after the
        /// edit.
        /// </summary>
        private void ViewOnRequestLabeledByChange(object sender, EventArgs<IShape> eventArgs)
        {
            SetValue(
                Zaldaren.Design.Properties.Resources.PresentAsChangeTransactionName,
                slide => slide.LabeledBy = eventArgs.Value);
        }

        private void ViewOnRequestDescribedByChange(object sender, EventArgs<IShape> eventArgs)
        {
            SetValue(
                Zaldaren.Design.Properties.Resources.PresentAsChangeTransactionName,
                slide => slide.DescribedBy = eventArgs.Value);
        }
        
        private void ViewOnRequestHideAtTimeEndChange(object sender, EventArgs<bool> eventArgs)
        {
            SetValue(
                Resources.HideAtTimeEndChangeTransactionName,
                slide => slide.HideAtTimeEnd = eventArgs.Value);
        }

        private void ViewOnRequestModalChange(object sender, EventArgs<bool> eventArgs)
        {
            SetValue(
                Resources.ModalChangeTransactionName,
                slide => slide.Modal = eventArgs.Value);
        }

        private void ViewOnRequestPauseMainTimelineChange(object sender, EventArgs<bool> eventArgs)
        {
            SetValue(
                Resources.PauseMainTimelineChangeTransactionName,
                slide => slide.PauseMainTimeline = eventArgs.Value);
        }

        private void ViewOnRequestStopOtherSubSlidesChange(object sender, EventArgs<bool> eventArgs)
        {
            SetValue(
                Resources.StopOtherSubSlidesChangeTransactionName,
                slide => slide.StopOtherSubSlides = eventArgs.Value);
        }

        private void ViewOnRequestHideAllDuringExtendedTimeChange(object sender, EventArgs<bool> eventArgs)
        {
            SetValue(
                Resources.HideAllDuringExtendedTimeChangeTransactionName,
                slide => slide.HideAllDuringExtendedTime = eventArgs.Value);
        }

        /// <summary>
        /// Each layer's value is lifted to T? and the sequence is folded by GetConsistentValue. The
        /// struct constraint makes T? a Nullable&lt;T&gt;.
        /// </summary>
        private T? GetValue<T>(Func<ISubSlideProperties, T> getter) where T : struct
        {
            return selectedSlides.Select(slide => (T?)getter(slide)).GetConsistentValue();
        }

        /// <summary>
        /// Count and First each enumerate the deferred selection query, so the filter runs twice
        /// here.
        /// </summary>
        private T GetObjectFromSingleSlide<T>(Func<ISubSlideProperties, T> getter) where T : class
        {
            if (selectedSlides.Count() != 1)
                return null;

            return getter(selectedSlides.First());
        }

        /// <summary>
        /// All setters run inside one undo group named by actionName. The using closes the group
        /// after the last layer, even if a setter throws. No caller in this class passes an undo
        /// callback.
        /// </summary>
        private void SetValue(string actionName, Action<ISubSlideProperties> setter, Action undo = null)
        {
            using (UndoManager.BeginUndoGrouping(actionName, undo))
                foreach (var slide in selectedSlides)
                    setter(slide);
        }

        private void UpdateData()
        {
            // Every property is recomputed here, and each one re-enumerates the selection. The
            // arguments are passed by position, so their order must match the view's UpdateData
            // parameters.
            view.UpdateData(ResetMode, 
                SeekMode, 
                HideAtTimeEnd, 
                Modal, 
                PauseMainTimeline, 
                StopOtherSubSlides, 
                HideAllDuringExtendedTime, 
                Title, 
                PresentAs, 
                LabeledBy, 
                DescribedBy, 
                TextBoxShapes, 
                NumberOfSelectedSubSlides,
                SlideLayerType);
        }
    }
}
