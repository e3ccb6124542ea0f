/*
 * Classifies AI avatar job outcomes and errors into failure kinds and maps each kind to a
 * localized message. It also manages one feedback dialog anchored to an avatar shape. The helper
 * turns download results, preview error codes, HTTP error bodies and a connectivity probe into a
 * failure kind, which GetLocalizedMessage then turns into text. The controller keeps at most one
 * open dialog in a static field. Show cancels any existing dialog, opens the new one, flags the
 * anchor video and subscribes to stage, project and layer events that cancel or reposition the
 * dialog; closing it clears the field and the flag and unsubscribes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Xml.Serialization;
using Zaldaren.BackgroundJobs;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.AiAvatars;
using ElbeLia.AssetLibrary;
using Zaldaren.ThreeSixty.Model;
using DrawingPoint = System.Drawing.Point;
using DrawingSize = System.Drawing.Size;
using Newtonsoft.Json.Linq;
using Serilog;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Classifies Storyline 360 AI Avatar download and failure outcomes.
/// </summary>
internal static class AiAvatarFailureHelper
{
    /// <summary>
    /// The JSON property whose value is compared with the three credit codes below; C# string
    /// switches compare exactly and case-sensitively.
    /// </summary>
    private const string ErrorPropertyName = "error";
    private const string CreditsDepletedCode = "credits_depleted";
    private const string CreditsNotEnabledCode = "credits_not_enabled";
    private const string CreditsUnavailableCode = "credits_unavailable";

    /// <summary>
    /// Converts a managed download result into background-job terminal data.
    /// </summary>
    public static (BackgroundJobStatus Status, AiAvatarFailureKind FailureKind) ToJobOutcome(DownloadVideoResult downloadResult)
    {
        // Only Success and Cancelled produce kind None; every other result, including values added
        // later, is treated as a download failure.
        switch (downloadResult)
        {
            case DownloadVideoResult.Success:
                return (BackgroundJobStatus.Complete, AiAvatarFailureKind.None);
            case DownloadVideoResult.Cancelled:
                return (BackgroundJobStatus.Cancelled, AiAvatarFailureKind.None);
            case DownloadVideoResult.VideoProcessingFailed:
                return (BackgroundJobStatus.Failed, AiAvatarFailureKind.VideoProcessingFailed);
            default:
                return (BackgroundJobStatus.Failed, AiAvatarFailureKind.DownloadFailed);
        }
    }

    /// <summary>
    /// Maps an explicit preview error code to a concrete failure kind.
    /// </summary>
    public static AiAvatarFailureKind GetFailureKindForCode(string failureCode)
    {
        // Codes must match exactly; a null or unrecognized code falls to Unexpected.
        switch (failureCode)
        {
            case "audio_duration_too_long":
                return AiAvatarFailureKind.AudioTooLong;
            case "validation_error":
                return AiAvatarFailureKind.ValidationError;
            case "url_expired":
                return AiAvatarFailureKind.UrlExpired;
            default:
                return AiAvatarFailureKind.Unexpected;
        }
    }

    /// <summary>
    /// Classifies an exception as a credit-depletion condition when its HTTP body
    /// indicates one, using the backend contract's stable error codes.
    /// </summary>
    public static AiAvatarFailureKind GetCreditFailureKind(Exception exception)
    {
        // Uses the first HttpClientException in the inner-exception chain and its "ResponseBody"
        // data entry; no such exception, or a value that is not a string, gives null here and so
        // kind None.
        string json = FindHttpClientException(exception)?.Data["ResponseBody"] as string;
        if (String.IsNullOrEmpty(json))
        {
            return AiAvatarFailureKind.None;
        }

        JToken errorCode;
        try
        {
            // JObject.Parse throws a JsonReaderException, which derives from JsonException, for
            // text that is not JSON or whose root is not an object, such as an array. A missing
            // "error" property yields null.
            errorCode = JObject.Parse(json)[ErrorPropertyName];
        }
        catch (Newtonsoft.Json.JsonException)
        {
            return AiAvatarFailureKind.None;
        }

        // Only a string-typed "error" counts: {"error":"credits_depleted"} gives CreditsDepleted,
        // while {"error":{"code":"credits_depleted"}}, {"error":1} or a missing property give
        // None.
        return errorCode is JValue value && value.Type == JTokenType.String
            ? value.Value<string>() switch
            {
                CreditsDepletedCode => AiAvatarFailureKind.CreditsDepleted,
                CreditsNotEnabledCode => AiAvatarFailureKind.CreditsNotEnabled,
                CreditsUnavailableCode => AiAvatarFailureKind.CreditsUnavailable,
                _ => AiAvatarFailureKind.None,
            }
            : AiAvatarFailureKind.None;
    }

    /// <summary>
    /// Finds the first HttpClientException in the exception's inner-exception chain.
    /// </summary>
    private static HttpClientException FindHttpClientException(Exception exception)
    {
        // Starts with the exception itself, so a top-level HttpClientException wins over inner
        // ones; returns null when the chain has none.
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            if (current is HttpClientException httpClientException)
            {
                return httpClientException;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the generic friendly message for a processing failure category.
    /// </summary>
    public static string GetLocalizedMessage(AiAvatarFailureKind kind)
    {
        // Connectivity and InactiveSubscription take their text from the design resources and the
        // rest from the application resources. None, Unexpected and any other kind fall to the
        // unknown-failure message.
        switch (kind)
        {
            case AiAvatarFailureKind.CreditsDepleted:
                return ElbeLia.Properties.Resources.AiAvatarFailureCreditsDepleted;
            case AiAvatarFailureKind.CreditsNotEnabled:
                return ElbeLia.Properties.Resources.AiAvatarFailureCreditsNotEnabled;
            case AiAvatarFailureKind.CreditsUnavailable:
                return ElbeLia.Properties.Resources.AiAvatarFailureCreditsUnavailable;
            case AiAvatarFailureKind.AudioTooLong:
                return ElbeLia.Properties.Resources.AiAvatarFailureAudioTooLong;
            case AiAvatarFailureKind.ValidationError:
                return ElbeLia.Properties.Resources.AiAvatarFailureValidationError;
            case AiAvatarFailureKind.Connectivity:
                return Zaldaren.Design.Properties.Resources.AiAvatarFailureConnectivity;
            case AiAvatarFailureKind.UrlExpired:
                return ElbeLia.Properties.Resources.AiAvatarFailureUrlExpired;
            case AiAvatarFailureKind.DownloadFailed:
                return ElbeLia.Properties.Resources.AiAvatarDownloadFailed;
            case AiAvatarFailureKind.VideoProcessingFailed:
                return ElbeLia.Properties.Resources.AiAvatarVideoProcessingFailed;
            case AiAvatarFailureKind.InactiveSubscription:
                return Zaldaren.Design.Properties.Resources.AiAvatarInactiveSubscriptionOverlayDescription;
            default:
                return ElbeLia.Properties.Resources.AiAvatarFailureUnknown;
        }
    }

    /// <summary>
    /// Probes the AI connection after a failure. Only a Disconnected status becomes Connectivity;
    /// any other status, or an exception from the probe (logged as a warning), becomes Unexpected.
    /// Because of ConfigureAwait(false), the result may be produced off the caller's context.
    /// </summary>
    public static async Task<AiAvatarFailureKind> ResolveConnectivityOrUnexpectedKindAsync(
        IConnection connection, ILogger logger)
    {
        try
        {
            var status = await connection.CheckAiConnectStatusAsync().ConfigureAwait(false);
            return status == ConnectionStatus.Disconnected
                ? AiAvatarFailureKind.Connectivity
                : AiAvatarFailureKind.Unexpected;
        }
        catch (Exception ex)
        {
            logger.Warning(ex, "Unable to resolve AI Avatar connectivity status");
            return AiAvatarFailureKind.Unexpected;
        }
    }
}

/// <summary>
/// Owns the single feedback-style dialog used by AI Avatar failure pills.
/// Lives in Storyline because it subscribes to layered-image and project events.
/// </summary>
internal sealed class AiAvatarFeedbackDialogController
{
    /// <summary>
    /// The controller of the open dialog, if any. Show replaces it, and OnDialogClosed clears it
    /// only while it still refers to that same controller.
    /// </summary>
    private static AiAvatarFeedbackDialogController current;

    /// <summary>
    /// Coalesces a burst of Scrolled events into one queued check. initialScrollPosition is the
    /// offset at open and is used to ignore scrolling that ends where it started.
    /// </summary>
    private bool isScrollCheckPending;
    private DrawingPoint initialScrollPosition;
    private Zaldaren.Design.Stage subscribedStage;
    private Zaldaren.Drawing.Imaging.Layers subscribedLayers;

    private readonly IAiAvatarShape anchorShape;
    private readonly Zaldaren.Wpf.Feedback.FeedbackDialog dialog;

    private AiAvatarFeedbackDialogController(IAiAvatarShape anchorShape, Zaldaren.Wpf.Feedback.FeedbackDialog dialog)
    {
        this.anchorShape = anchorShape;
        this.dialog = dialog;
    }

    public static void Show(Zaldaren.Wpf.Feedback.FeedbackConfig config, DrawingPoint anchorScreenPoint, IAiAvatarShape anchorShape, Action<Zaldaren.Wpf.Feedback.FeedbackResult> onClosed)
    {
        // Cancels the previous dialog before opening another, so only one stays live.
        current?.dialog.Cancel();

        var mainForm = Zaldaren.Windows.Forms.Forms.MainFormBase.Current;
        // Without a main form the dialog is shown with a zero owner handle.
        var ownerHwnd = mainForm?.Handle ?? IntPtr.Zero;
        var dialog = Zaldaren.Wpf.Feedback.FeedbackDialog.ShowAtPoint(config, anchorScreenPoint, ownerHwnd, onClosed);
        var controller = new AiAvatarFeedbackDialogController(anchorShape, dialog);
        current = controller;

        // The flag is set here and reset in OnDialogClosed, which is the only place subscriptions
        // are removed.
        if (anchorShape is AiAvatarVideo avatarVideo) avatarVideo.FeedbackDialogOpen = true;
        controller.SubscribeDialogEvents();

        dialog.Closed += (_, _) => controller.OnDialogClosed();
    }

    // --- Event subscriptions ---

    private void SubscribeDialogEvents()
    {
        // Captures the stage and its layers once, so teardown unsubscribes from the same instances
        // even if the active slide view changes meanwhile.
        subscribedStage = Zaldaren.Design.Commands.BaseCommand.SlideView?.Stage;
        subscribedLayers = subscribedStage?.Layers;

        if (subscribedStage is not null)
        {
            initialScrollPosition = subscribedStage.ScrollPosition;
            subscribedStage.Scrolled += OnScrolled;
            subscribedStage.ZoomChanged += OnZoomChanged;
            subscribedStage.Changed += OnStageChanged;
        }

        // These are static project events; if they are not removed on close, they keep the
        // controller reachable and its handlers running after the dialog is gone.
        Zaldaren.Design.ProjectFile.ShapeMoving += OnShapeMove;
        Zaldaren.Design.ProjectFile.ShapeMoved += OnShapeMove;

        if (subscribedLayers is not null)
        {
            subscribedLayers.SelectionChanged += OnSelectionChanged;
        }
    }

    private void OnScrolled(object sender, EventArgs e)
    {
        // Does nothing once a result has been delivered or while a check is already queued.
        if (dialog.DeliveredResult is not null || isScrollCheckPending) return;

        isScrollCheckPending = true;
        // Queues CheckForScroll through BeginInvoke instead of running it inline, so many Scrolled
        // events lead to one comparison.
        subscribedStage.BeginInvoke(new Action(CheckForScroll));
    }

    private void CheckForScroll()
    {
        // Resets the flag first so later scroll events can queue a new check even when this one
        // returns early.
        isScrollCheckPending = false;
        if (dialog.DeliveredResult is not null || subscribedStage.IsDisposed) return;
        // Scrolling that leaves the offset at its opening value keeps the dialog open; any net
        // change cancels it.
        if (subscribedStage.ScrollPosition == initialScrollPosition) return;

        dialog.Cancel();
    }

    private void OnZoomChanged(object sender, EventArgs e)
    {
        // Any zoom change cancels the dialog, without comparing positions.
        dialog.Cancel();
    }

    private void OnStageChanged(object sender, EventArgs e)
    {
        // Cancels only when the anchor is an avatar video that no longer has a video asset; other
        // anchor types ignore stage changes.
        if (anchorShape is AiAvatarVideo { HasVideoAsset: false })
        {
            dialog.Cancel();
        }
    }

    private void OnShapeMove(object sender, Zaldaren.Design.ShapeMoveEventArgs e)
    {
        // Moving the anchor or any of its ancestors repositions the dialog instead of closing it.
        if (IsAnchorShapeAffected(e))
        {
            UpdatePositionFromShape();
        }
    }

    private void OnSelectionChanged(object sender, Zaldaren.Drawing.Imaging.LayerSelectionEventArgs e)
    {
        // A selection change closes the dialog when the anchor shape is no longer selected.
        if (anchorShape is Zaldaren.Design.Shape shape && !shape.Selected)
        {
            dialog.Cancel();
        }
    }

    // --- Dialog lifecycle ---

    private void OnDialogClosed()
    {
        // Keeps a late close of a replaced dialog from clearing the controller that succeeded it.
        if (ReferenceEquals(current, this))
        {
            current = null;
        }

        if (anchorShape is AiAvatarVideo avatarVideo)
            avatarVideo.FeedbackDialogOpen = false;

        // Unsubscribe stage and project events
        if (subscribedStage is not null)
        {
            subscribedStage.Scrolled -= OnScrolled;
            subscribedStage.ZoomChanged -= OnZoomChanged;
            subscribedStage.Changed -= OnStageChanged;
        }

        Zaldaren.Design.ProjectFile.ShapeMoving -= OnShapeMove;
        Zaldaren.Design.ProjectFile.ShapeMoved -= OnShapeMove;

        if (subscribedLayers is not null)
        {
            subscribedLayers.SelectionChanged -= OnSelectionChanged;
        }

        // Return focus to the main form so keyboard shortcuts work immediately
        Zaldaren.Windows.Forms.Forms.MainFormBase.Current?.Select();
    }

    // --- Helpers ---

    private bool IsAnchorShapeAffected(Zaldaren.Design.ShapeMoveEventArgs e)
    {
        // A null anchor or a null moved-shape list counts as not affected.
        if (anchorShape is null || e.Shapes is null) return false;

        // Walks from the anchor up through Parent and compares by reference. For example, with the
        // anchor inside group G and e.Shapes = [G], the second step matches and returns true.
        for (var current = (Zaldaren.Design.IShape)anchorShape; current is not null; current = current.Parent)
        {
            if (e.Shapes.Any(moved => ReferenceEquals(moved, current)))
            {
                return true;
            }
        }

        return false;
    }

    private void UpdatePositionFromShape()
    {
        // When no pill anchor is available, the dialog keeps its last anchor and stays where it
        // is.
        if (AiAvatarFeedbackPillRenderer.TryGetFeedbackPillScreenAnchor(anchorShape as AiAvatarVideo) is { } anchor)
        {
            dialog.UpdatePosition(anchor);
        }
    }
}
