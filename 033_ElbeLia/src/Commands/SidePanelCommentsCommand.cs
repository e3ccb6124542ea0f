/*
 * Shows the review comments side panel entry when the project has review items and publishing to
 * review is switched on. A subscription made in the constructor feeds HasReview from the comments
 * provider. Each changed value calls Update, which runs OnUpdate again, and Dispose ends the
 * subscription. Execution does nothing.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.ReviewComments;
using Zaldaren.ThreeSixty.Model;
using Autofac;

namespace ElbeLia.Commands;

public sealed class SidePanelCommentsCommand : BaseCommand
{
    private IDisposable? subscription;
    private bool hasReview;

    /// <summary>
    /// Update runs only when the value actually changes, so repeated equal values from the
    /// observable cause no extra refresh.
    /// </summary>
    private bool HasReview
    {
        get { return hasReview; }
        set
        {
            if (hasReview != value)
            {
                hasReview = value;
                Update();
            }
        }
    }

    private SidePanelCommentsCommand()
    {
        Events |= ProjectEvent.ViewChanged | ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.None;

        subscription = ContainerFactoryBase.Container
            .Resolve<IReviewCommentsProvider>()
            .HasReviewItemObservable
            .Subscribe(hasReviewItem =>
            {
                HasReview = hasReviewItem;
            });
    }

    /// <inheritdoc />
    public bool TrackVisibility
    {
        get { return true; }
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Properties.Resources.Comments; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // The entry is hidden in the slide editing, master editing, question, preview and export
        // views. In any other view it needs both a review item and the publish-to-review toggle.
        // Enabled is not set here.
        Visible = View switch
        {
            ValueView.EditSlideView or
                ValueView.EditMasterView or
                ValueView.QuestionView or
                ValueView.PreviewView or
                ValueView.ExportView => false,
            _ => HasReview && ContainerFactoryBase.Container.Resolve<IServiceToggles>().IsPublishToReviewEnabled
        };
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && subscription is not null)
        {
            subscription.Dispose();
            subscription = null;
        }
    }
}
