/*
 * Tracks which main-form view is active and reports the scenes selected in it. The constructor
 * subscribes to the preview's start event and to ViewChanged messages filtered to three views, and
 * each of these stores the form's view number in currentView. SelectedScenes reads that stored
 * number and takes either the preview's current slide scene or the storyboard's selected scenes.
 * WhenSelectionChanged merges slide-selection changes with the preview's slide-id changes, and
 * Dispose ends only the view-tracking subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.PreviewModel;
using Zaldaren.Design.UI;
using MainFormBase = Zaldaren.Windows.Forms.Forms.MainFormBase;
using ViewChanged = Zaldaren.Windows.Forms.Forms.MainFormBase.Messages.ViewChanged;

namespace ElbeLia;

public sealed class SelectedScenesProvider : ISelectedScenesProvider
{
    /// <summary>
    /// Null when the current main form is not a MainForm.
    /// </summary>
    private static MainForm? MainForm => MainFormBase.Current as MainForm;

    /// <summary>
    /// Zero until the first matching event. SlideSort and QuestionsView are stored here, but
    /// SelectedScenes returns an empty sequence for them.
    /// </summary>
    private int currentView;
    private readonly IDisposable viewChangedSubscription;

    public SelectedScenesProvider(IMessageDispatcher messageDispatcher,
        ISelectedSlidesProvider selectedSlidesProvider,
        IResponsivePreview responsivePreview)
    {

        var previewStarted = Observable.FromEventPattern(
                handler => responsivePreview.PreviewStarted += handler,
                handler => responsivePreview.PreviewStarted -= handler)
            .Select(_ => Unit.Default);

        var viewChanged = messageDispatcher.GetObservable<ViewChanged>()
            .Where(_ => MainForm?.View is
                (int)KnownFormControl.StoryBoard or
                (int)KnownFormControl.SlideSort or
                (int)KnownFormControl.QuestionsView
            )
            .Select(_ => Unit.Default);

        viewChangedSubscription = Observable.Merge(previewStarted, viewChanged)
            .Subscribe(_ =>
            {
                // Reads the view with a null-forgiving operator, so a main form must exist
                // whenever preview starts or a view changes.
                currentView = MainForm!.View;
            });



        var absoluteSlideIdChanged = Observable.FromEventPattern(
                handler => responsivePreview.AbsoluteSlideIdChanged += handler,
                handler => responsivePreview.AbsoluteSlideIdChanged -= handler)
            .Select(_ => Unit.Default);

        // FromEventPattern attaches a handler to AbsoluteSlideIdChanged only when someone
        // subscribes and detaches it when that subscription ends.
        WhenSelectionChanged = Observable.Merge(
            selectedSlidesProvider.WhenSelectionChanged,
            absoluteSlideIdChanged
        );
    }

    public IObservable<Unit> WhenSelectionChanged { get; }

    public IEnumerable<IScene> SelectedScenes
    {
        get
        {
            if (currentView == (int)KnownFormControl.PreviewVIew)
            {
                var scene = MainForm?.PreviewView?.CurrentSlide?.Scene;
                // Yields one scene, or an empty sequence when any link in the chain is null.
                return scene != null ? [scene] : Enumerable.Empty<IScene>();
            }

            if (currentView == (int)KnownFormControl.StoryBoard)
            {
                var toc = (ISlideListControl)MainForm!.ProjectView;
                return toc.SelectedScenes();
            }

            return Enumerable.Empty<IScene>();
        }
    }

    public void Dispose()
    {
        viewChangedSubscription.Dispose();
    }
}
