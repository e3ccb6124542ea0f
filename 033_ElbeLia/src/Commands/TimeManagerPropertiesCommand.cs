/*
 * Opens property dialogs for the slide objects a command is run with. A story slide gets a modal
 * properties dialog wrapped in an undo group. Sub-slides or base layouts share one
 * layer-properties form driven by a presenter. That form and presenter are created on first use
 * and torn down together when the form closes or the command is disposed, so the next call builds
 * them fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.SlideLayers;
using ElbeLia.Forms;
using ElbeLia.Presenters;
using ElbeLia.Slides;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Autofac;

namespace ElbeLia.Commands;

public class TimeManagerPropertiesCommand : BaseCommand
{
    /// <summary>
    /// Created and cleared together with _presenter; both are null whenever no layer-properties
    /// form is open.
    /// </summary>
    private ISlideLayerPropertiesView _slideLayerPropertiesForm;
    private SubSlidePropertiesPresenter _presenter;

    internal TimeManagerPropertiesCommand()
    {
    }

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    ///     Disposes of the managed resources
    /// </summary>
    /// <param name="disposing">
    ///     true if Dispose was called
    /// </param>
    protected override void Dispose(bool disposing)
    {
        if (_slideLayerPropertiesForm != null)
        {
            // Unhooked before disposal so the close handler cannot run again for this form.
            _slideLayerPropertiesForm.Closed -= SlideLayerPropertiesFormOnClosed;
            _slideLayerPropertiesForm?.Dispose();
            _slideLayerPropertiesForm = null;
            _presenter?.Dispose();
            _presenter = null;
        }
        base.Dispose(disposing);
    }

    protected override void OnExecute(params object[] values)
    {
        if (HasProject == false || CommandBase.IsNullOrEmpty(values))
        {
            return;
        }

        IStorylineSlideBase[] slides = values.OfType<IStorylineSlideBase>().ToArray();

        ISubSlide[] subSlides = values.OfType<ISubSlide>().ToArray();

        IBaseLayout[] baseLayout = values.OfType<IBaseLayout>().ToArray();

        // Slides take priority over sub-slides, which take priority over base layouts, and only
        // the first slide is used. For example, values {slide A, sub-slide B} open only A's
        // dialog.
        if (slides.Any())
        {
            ShowSlidePropertiesDialog(slides.First());
        }
        else if (subSlides.Any())
        {
            // Only sub-slides that also implement ITimeManager reach the dialog; the rest are
            // dropped.
            ShowSubSlideDialog(subSlides.OfType<ITimeManager>());
        }
        else if (baseLayout.Any())
        {
            ShowSubSlideDialog(baseLayout.OfType<ITimeManager>());
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;

        if (Context is IEnumerable<ISubSlide> context)
        {
            // Keeps an open layer-properties form in step with the selection; with no form open,
            // _presenter is null and nothing happens.
            _presenter?.SetSelectedSlides(context.OfType<ITimeManager>());
        }
    }

    private void ShowSubSlideDialog(IEnumerable<ITimeManager> subSlides)
    {
        // An already open form and presenter are reused, and only their selected slides are
        // replaced.
        if (_slideLayerPropertiesForm == null)
        {
            _slideLayerPropertiesForm = new NewSlideLayerPropertiesForm();
            _slideLayerPropertiesForm.Closed += SlideLayerPropertiesFormOnClosed;

            var scope = Zaldaren.Configuration.ContainerFactoryBase.Container;
            _presenter = new SubSlidePropertiesPresenter(scope.Resolve<ISlideLayerSelection>(),
                                                         _slideLayerPropertiesForm,
                                                         scope.Resolve<Lazy<IUndoManagerProvider>>(),
                                                         scope.Resolve<Zaldaren.ApplicationDispatcher.IMessageDispatcher>());
        }

        _presenter.SetSelectedSlides(subSlides);
        _presenter.Show(MainForm);
    }

    private void SlideLayerPropertiesFormOnClosed([CanBeNull] object sender, [NotNull] EventArgs eventArgs)
    {
        if (_slideLayerPropertiesForm != null)
        {
            // Clearing both fields makes the next ShowSubSlideDialog call create a new form and
            // presenter.
            _slideLayerPropertiesForm.Closed -= SlideLayerPropertiesFormOnClosed;
            _slideLayerPropertiesForm?.Dispose();
            _slideLayerPropertiesForm = null;

            _presenter.Dispose();
            _presenter = null;
        }
    }

    private void ShowSlidePropertiesDialog(IStorylineSlideBase slideBase)
    {
        // The outer group spans the whole dialog, so cancelling rolls back everything recorded in
        // it while the dialog was open.
        using (var undoGroup = Project.UndoManager.BeginUndoGrouping(Properties.Resources.SlideProperties))
        {
            using (var form = new SlidePropertiesForm())
            {
                form.Slide = slideBase;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // On OK, SaveChanges runs inside its own undo grouping labelled with the
                    // slide-properties text.
                    using (Project.UndoManager.BeginUndoGrouping(Properties.Resources.SlideProperties))
                    {
                        form.SaveChanges();
                    }
                }
                else
                {
                    RevertUndoGroup(undoGroup);
                }
            }
        }
    }

    private static void RevertUndoGroup(IUndoGroup undoGroup)
    {
        //Rollback undo group
        undoGroup.Rollback();
    }
}
