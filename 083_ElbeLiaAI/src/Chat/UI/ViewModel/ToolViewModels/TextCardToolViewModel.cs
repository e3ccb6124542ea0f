/*
 * A chat card that shows a writer text proposal (the source or previous version plus the result)
 * and offers Insert, Replace and Copy. Only edit proposals track whether Replace is possible.
 * InitializeAsync subscribes, on the main thread, to slide, undo/redo, removal and view messages
 * and asks the mutation service again after each quiet burst. Other proposals are fixed at
 * Unavailable and show only Insert. Apply wraps the mutation in an undo group, discards the group
 * if nothing was applied, and turns each rejection into a card error. Dispose sets a flag so an
 * initialization still in progress does not subscribe afterwards.
 */
using Zaldaren.Windows.Forms.Forms;
using ICommand = System.Windows.Input.ICommand;
using Resources = ElbeLia.AI.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using static Zaldaren.Design.Project.Messages;
using static Zaldaren.Design.Shape.Messages;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using Zaldaren.Reactive;
using ElbeLia.AI.Chat.Tools.Writer;
using ElbeLia.AI.Chat.Tools.Writer.Results;
using ElbeLia.AI.Properties;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Forms.MainFormBase.Messages;
using Zaldaren.Wpf.Icons;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal sealed class TextCardToolViewModel : ToolViewModelBase, IShowsMessageAfterTool, INeedsAsyncInitialization
{
    /// <summary>
    /// This is the throttle window. A burst of messages produces one refresh after 100 ms without a
    /// new message.
    /// </summary>
    private static readonly TimeSpan ReplaceAvailabilityRefreshDelay = TimeSpan.FromMilliseconds( 100 );
    /// <summary>
    /// These are the values sent as insert_action in analytics, chosen by TrackInserted from the
    /// action.
    /// </summary>
    private const string InsertActionCreated = "text_created";
    private const string InsertActionReplaced = "text_replaced";
    private readonly WriterTextProposalToolResult result;
    private readonly WriterTextMutationService mutationService;
    private readonly IUndoManagerProvider undoManagerProvider;
    private readonly IChatAnalyticsReporter chatAnalyticsReporter;
    private readonly IErrorReporter errorReporter;
    private readonly Lazy<IChatControlViewModel> chatControlViewModel;
    private readonly JoinableTaskFactory jtf;
    private bool isSourceExpanded;
    private string errorMessage;
    private bool isReplaced;
    private bool isReplaceMenuOpen;
    private IDisposable targetChangedSubscription;
    /// <summary>
    /// Null means the state is not known yet. In that case neither ShowReplace nor ShowInsertOnly
    /// is true, so no button set shows.
    /// </summary>
    private WriterReplaceState? replaceState;
    private bool isDisposed;

    public override string Title => Resources.WriterTextCardTitle;
    public override bool ShowBorder => false;
    /// <summary>
    /// When the proposal has a blank target name, the card title is used as the heading.
    /// </summary>
    public string Heading => string.IsNullOrWhiteSpace( result.Proposal.TargetName ) ? Title : result.Proposal.TargetName;
    public string SourceHeader { get; }
    public string SourceMarkdown { get; }
    public bool HasSource { get; }
    public string ResultMarkdown { get; }
    public bool IsSourceExpanded
    {
        get => isSourceExpanded;
        set => SetField( ref isSourceExpanded, value );
    }

    public string ErrorMessage
    {
        get => errorMessage;
        private set
        {
            if (SetField( ref errorMessage, value ))
            {
                // HasError is derived from ErrorMessage, so its change is raised only when the
                // message really changes.
                NotifyPropertyChanged( nameof(HasError) );
            }
        }
    }

    public bool HasError => !string.IsNullOrEmpty( ErrorMessage );
    public bool ShowReplace => replaceState == WriterReplaceState.Available;
    /// <summary>
    /// The null check keeps the Insert-only layout hidden until a state has been read.
    /// </summary>
    public bool ShowInsertOnly => replaceState is not null and not WriterReplaceState.Available;
    public bool IsReplaced
    {
        get => isReplaced;
        private set => SetField( ref isReplaced, value );
    }

    public bool IsReplaceMenuOpen
    {
        get => isReplaceMenuOpen;
        set => SetField( ref isReplaceMenuOpen, value );
    }

    public ICommand InsertCommand { get; }
    public ICommand ReplaceCommand { get; }
    public ToolButtonViewModel CopyButton { get; }
    public string InsertButtonText => Resources.WriterTextCardInsertButtonText;
    public string InsertButtonToolTip => Resources.WriterTextCardInsertButtonToolTip;
    public string ReplaceButtonText => Resources.WriterTextCardReplaceButtonText;
    public string ReplacedStatusText => Resources.WriterTextCardReplacedStatusText;
    public string ReplaceButtonToolTip => Resources.WriterTextCardReplaceButtonToolTip;
    public string ReplaceMenuToolTip => Resources.WriterTextCardReplaceMenuToolTip;

    public TextCardToolViewModel( WriterTextProposalToolResult result, 
        IStorylineContext storylineContext,
        WriterTextMutationService mutationService,
        IUndoManagerProvider undoManagerProvider,
        IChatAnalyticsReporter chatAnalyticsReporter,
        IErrorReporter errorReporter,
        Lazy<IChatControlViewModel> chatControlViewModel,
        JoinableTaskFactory jtf ) : base( storylineContext )
    {
        this.result = result;
        this.jtf = jtf;
        this.mutationService = mutationService;
        this.undoManagerProvider = undoManagerProvider;
        this.chatAnalyticsReporter = chatAnalyticsReporter;
        this.errorReporter = errorReporter;
        this.chatControlViewModel = chatControlViewModel;
        var isEdit = result.IsEdit;

        SourceMarkdown = result.SourceMarkdown;
        HasSource = !string.IsNullOrWhiteSpace( result.SourceMarkdown );
        SourceHeader = isEdit ? Resources.WriterTextCardPreviousVersionHeader : Resources.WriterTextCardSourceHeader;
        ResultMarkdown = result.ResultMarkdown;
        InsertCommand = new Command( Insert );
        ReplaceCommand = new Command( Replace );
        CopyButton = new ToolButtonViewModel( new Command( Copy ), string.Empty, Resources.WriterTextCardCopyToolTip, IconType.Copy ) { ToolButtonStyle = true };
        // Edits start as null until InitializeAsync reads the state. Non-edits are set to
        // Unavailable once and never subscribe, so ShowInsertOnly is true from the start.
        replaceState = isEdit ? null : WriterReplaceState.Unavailable;
    }

    public override void Dispose()
    {
        // Set before the subscription is disposed, because InitializeAsync checks this flag after
        // its thread switch. Disposal during that await then stops a new subscription from being
        // made.
        isDisposed = true;
        targetChangedSubscription?.Dispose();
        targetChangedSubscription = null;
        base.Dispose();
    }

    public async Task InitializeAsync()
    {
        if (!result.IsEdit)
        {
            return;
        }
        // The subscription and the first state query both run after switching to the main thread.
        await jtf.SwitchToMainThreadAsync();
        if (isDisposed)
        {
            return;
        }
        // Throttle passes on only the last message of a burst. Stream errors are sent through the
        // error reporter without waiting for it.
        targetChangedSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe( typeof( SlideChanged ), typeof( AfterUndo ), typeof( AfterRedo ), typeof( AfterCloseUndoGroup ), typeof( Removed ), typeof( ViewChanged ) )
            .Throttle( ReplaceAvailabilityRefreshDelay )
            .ObserveOnCurrentScheduler()
            .Subscribe( _ => UpdateReplaceAvailability(), exception => errorReporter.SendSilentlyAsync( exception ).Forget() );
        // The subscription reacts only to later messages, so the current state is read here once.
        UpdateReplaceAvailability();
    }

    private void Insert()
    {
        // The replace menu is closed before applying, so it does not stay open after Insert.
        IsReplaceMenuOpen = false;
        Apply( WriterTextProposalAction.Insert );
    }

    private void Replace()
    {
        Apply( WriterTextProposalAction.Replace );
        // The state is refreshed right away instead of waiting for a throttled message, so
        // IsReplaced and the buttons update at once.
        UpdateReplaceAvailability();
    }

    private void Copy()
    {
        ClipboardEx.SetText( result.ResultPlainText );
        chatAnalyticsReporter.TrackContentCopiedEvent( result.AnalyticsTaskType, result.AnalyticsTaskResourceType );
    }

    private void Apply( WriterTextProposalAction action )
    {
        // While the chat cannot accept a prompt, the click does nothing and no error is shown.
        if (!chatControlViewModel.Value.CanAcceptPrompt)
        {
            return;
        }
        // Any error from an earlier attempt is cleared before this one.
        ErrorMessage = null;
        // Pending edits are committed before the undo group opens.
        mutationService.CommitPendingEdits();
        WriterTextMutationResult mutationResult;
        using (var undoGroup = undoManagerProvider.UndoManager.BeginUndoGrouping( Resources.AiChatWriterUndoAction ))
        {
            mutationResult = mutationService.ApplyProposal( result.Proposal, action, undoGroup );
            if (!mutationResult.IsApplied)
            {
                // The group is discarded when nothing was applied, instead of being kept.
                undoGroup.Discard();
            }
        }
        if (mutationResult.IsApplied)
        {
            TrackInserted( action );
            return;
        }
        // Unchanged is handled before the rejection reasons and is shown as "already applied"
        // rather than as a failure.
        if (mutationResult.Outcome == WriterTextMutationOutcome.Unchanged)
        {
            ErrorMessage = Resources.WriterTextCardAlreadyAppliedMessage;
            return;
        }
        switch (mutationResult.RejectionReason)
        {
            case WriterTextRejectionReason.WrongSlide:
            case WriterTextRejectionReason.UnsupportedView:
                // Both reasons share this case, and the ternary picks which of the two messages to
                // show.
                ErrorMessage = mutationResult.RejectionReason == WriterTextRejectionReason.UnsupportedView ? Resources.WriterTextCardUnsupportedViewError : Resources.WriterTextCardWrongSlideError;
                break;
            case WriterTextRejectionReason.StaleContext:
                // For Replace this means the original text moved or changed since the proposal
                // was made.
                ErrorMessage = action == WriterTextProposalAction.Replace ? Resources.WriterTextCardTargetChangedError : Resources.WriterTextCardApplyFailedError;
                break;
            // Any other reason gets the generic failure message.
            default:
                ErrorMessage = Resources.WriterTextCardApplyFailedError;
                break;
        }
    }

    private void UpdateReplaceAvailability()
    {
        var state = mutationService.GetReplaceState( result.Proposal );
        // AwayFromTarget leaves IsReplaced as it was. For example, after a replace the user moves
        // to another slide and the card still shows the replaced status.
        if (state != WriterReplaceState.AwayFromTarget)
        {
            IsReplaced = state == WriterReplaceState.Replaced;
        }
        // IsReplaced was already updated above, so only the replace-state notifications are
        // skipped when nothing changed.
        if (replaceState == state)
        {
            return;
        }
        replaceState = state;
        NotifyPropertyChanged( nameof(ShowInsertOnly) );
        NotifyPropertyChanged( nameof(ShowReplace) );
        if (!ShowReplace)
        {
            // Once Replace is no longer offered, an open replace menu is closed so it cannot stay
            // open with no button.
            IsReplaceMenuOpen = false;
        }
    }

    private void TrackInserted( WriterTextProposalAction action )
    {
        // Both actions report insert_type as "manual". Replace is reported as text_replaced and
        // Insert as text_created.
        var customData = new Dictionary<string, object>
        {
            { "insert_type", "manual" },
            { "insert_action", action == WriterTextProposalAction.Replace ? InsertActionReplaced : InsertActionCreated }
        };
        chatAnalyticsReporter.TrackContentInserted( customData, result.AnalyticsTaskType, result.AnalyticsTaskResourceType );
    }
}
