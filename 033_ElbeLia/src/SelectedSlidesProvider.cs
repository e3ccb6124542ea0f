/*
 * Reports the slides selected in whichever of three main-form views was last activated. A
 * ViewChanged subscription, filtered to the storyboard, slide-sort and questions views, stores the
 * form's view number in currentView. SelectedSlides switches on that number to read the selection
 * from the storyboard list, the slide view's scene view or the question bank grid.
 * WhenSelectionChanged merges selection and multi-selection events from the storyboard and scene
 * view with the filtered view changes, so subscribers also hear when the source of the selection
 * switches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using ElbeLia.Controls;
using MainFormBase = Zaldaren.Windows.Forms.Forms.MainFormBase;
using ViewChanged = Zaldaren.Windows.Forms.Forms.MainFormBase.Messages.ViewChanged;

namespace ElbeLia;

public sealed class SelectedSlidesProvider : ISelectedSlidesProvider
{
    private static MainForm? MainForm => MainFormBase.Current as MainForm;

    /// <summary>
    /// Zero until the first matching view message; any value other than the three handled cases
    /// gives an empty selection.
    /// </summary>
    private int currentView;
    private readonly IDisposable viewChangedSubscription;

    public SelectedSlidesProvider(IMessageDispatcher messageDispatcher)
    {
        // The filter checks the form's current view at the time the message arrives, not anything
        // carried in the message.
        var viewChanged = messageDispatcher.GetObservable<ViewChanged>()
            .Where(_ => MainForm?.View is
                (int)KnownFormControl.StoryBoard or
                (int)KnownFormControl.SlideSort or
                (int)KnownFormControl.QuestionsView
            );

        viewChangedSubscription = viewChanged.Subscribe(_ =>
        {
            currentView = MainForm!.View;
        });

        var selectionChanged = RegisterSelectionChangedObservables();

        WhenSelectionChanged = Observable.Merge(
            selectionChanged,
            viewChanged.Select(_ => Unit.Default));
    }

    public IObservable<Unit> WhenSelectionChanged { get; }

    public IEnumerable<ISlide> SelectedSlides
    {
        get
        {
            switch (currentView)
            {
                case (int)KnownFormControl.StoryBoard:
                {
                    var toc = (ISlideListControl)MainForm!.ProjectView;
                    return toc.SelectedSlides();
                }

                case (int)KnownFormControl.SlideSort:
                {
                    return ((exSlideView)MainForm!.SlideView).SceneView.SelectedSlides();
                }

                case (int)KnownFormControl.QuestionsView:
                {
                    // The grid's static Instance is null until the grid exists; in that case the
                    // selection is empty.
                    if (ElbeLia.UI.Quiz.QuestionBankGridListUserControl.Instance is null)
                    {
                        return Enumerable.Empty<ISlide>();
                    }

                    // Only selected items of type GridListSlideTranslator contribute; OfType skips
                    // the rest. The query is lazy, so it reflects the grid's selection at the time
                    // it is enumerated.
                    return ElbeLia.UI.Quiz.QuestionBankGridListUserControl.Instance.GridList.SelectedItems
                        .OfType<ElbeLia.UI.Interaction.FormView.GridListSlideTranslator>()
                        .Select(s => s.Slide);
                }

                default:
                    return Enumerable.Empty<ISlide>();
        }
        }
    }

    /// <summary>
    /// Nothing is attached here. Each event handler is added only when WhenSelectionChanged is
    /// subscribed, and the add side casts MainForm's views without a null check, so the form and
    /// both views must exist by then. The remove side checks for null first, so ending a
    /// subscription after the form or a view is gone skips detaching.
    /// </summary>
    private static IObservable<Unit> RegisterSelectionChangedObservables()
    {
        var topLevelSelectionChanged = Observable.FromEventPattern(
                handler => ((ISlideListControl)MainForm.ProjectView).SlideSelectionChanged += handler,
                handler =>
                {
                    if (MainForm?.ProjectView is not null)
                    {
                        ((ISlideListControl)MainForm.ProjectView).SlideSelectionChanged -= handler;
                    }
                })
            .Select(_ => Unit.Default);

        var quizSelectionChanged = Observable.FromEventPattern(
                handler => ((exSlideView)MainForm.SlideView).SceneView.SlideSelectionChanged += handler,
                handler =>
                {
                    if (MainForm?.SlideView is not null)
                    {
                        ((exSlideView)MainForm.SlideView).SceneView.SlideSelectionChanged -= handler;
                    }
                })
            .Select(_ => Unit.Default);

        var topLevelMultiSelectionChanged = Observable.FromEventPattern(
                handler => ((ISlideListControl)MainForm.ProjectView).MultiSelectionChanged += handler,
                handler =>
                {
                    if (MainForm?.ProjectView is not null)
                    {
                        ((ISlideListControl)MainForm.ProjectView).MultiSelectionChanged -= handler;
                    }
                })
            .Select(_ => Unit.Default);

        var quizMultiSelectionChanged = Observable.FromEventPattern(
                handler => ((exSlideView)MainForm.SlideView).SceneView.MultiSelectionChanged += handler,
                handler =>
                {
                    if (MainForm?.SlideView is not null)
                    {
                        ((exSlideView)MainForm.SlideView).SceneView.MultiSelectionChanged -= handler;
                    }
                })
            .Select(_ => Unit.Default);

        // Emits a Unit for any of the four events, with no deduplication between them.
        return Observable.Merge(
            topLevelSelectionChanged,
            quizSelectionChanged,
            topLevelMultiSelectionChanged,
            quizMultiSelectionChanged);
    }

    /// <summary>
    /// Ends only the view tracking; each WhenSelectionChanged subscription belongs to its
    /// subscriber, which must dispose it.
    /// </summary>
    public void Dispose()
    {
        viewChangedSubscription.Dispose();
    }
}
