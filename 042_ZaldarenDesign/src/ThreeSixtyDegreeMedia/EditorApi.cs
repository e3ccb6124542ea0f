/*
 * Connects .NET code to script running in an embedded browser through an IJavaScriptHost. The
 * constructor registers the instance with the host under the name editor, and its public On*
 * methods each turn a callback into a matching .NET event. The internal async methods call named
 * script functions through EvaluateScriptAsync or read marker data back as string dictionaries.
 * Dispose only sets a flag: after it, callbacks are ignored and script calls either return quietly
 * or throw InvalidOperationException, depending on the method. The nested types carry the event
 * payloads and the crop data.
 */
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Enums;
using Zaldaren.Package;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using Newtonsoft.Json;
using MouseButton = System.Windows.Input.MouseButton;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

#nullable enable

// ReSharper disable InconsistentNaming

internal sealed class EditorApi : IDisposable
{
    /// <summary>
    /// These are the registration name and the script function names passed to the host. A renamed
    /// script function must be renamed here as well, since calls are made by name.
    /// </summary>
    private const string JavaScriptBindingName = "editor";
    private const string LoadImageJsFunctionName = "LoadImage";
    private const string SendMessageJsFunctionName = "SendMessage";
    private const string SetCameraTargetJsFunctionName = "SetCameraTarget";
    private const string ResizeImageJsFunctionName = "ResizeImage";
    private const string InitializeJsFunctionName = "Initialize";
    private const string GetAllMarkerDataJsFunctionName = "GetAllMarkerData";
    private readonly IJavaScriptHost host;
    /// <summary>
    /// Set only by Dispose and never cleared. Each event-raising and script-calling member checks
    /// it first.
    /// </summary>
    private bool isDisposed;

    public EditorApi(IJavaScriptHost host)
    {
        this.host = host;
        // Registration happens in the constructor, so callbacks can reach this instance as soon as
        // it exists, before any handlers are attached.
        host.RegisterJsObject(JavaScriptBindingName, this, true);
    }

    /// <summary>
    /// A single event covers all five marker callbacks. MarkerEventArgs.MarkerEvent says which one
    /// fired, and Data holds either marker JSON or just a marker id, depending on that kind.
    /// </summary>
    public event EventHandler<MarkerEventArgs>? MarkerEvent;

    public event EventHandler<MouseWheelEventArgs>? MouseWheel;

    public event EventHandler<MouseEventArgs>? MouseDown;

    /// <summary>Raised when the user changes selection in the HTML area.</summary>
    public event EventHandler<SelectionChangedEventArgs>? SelectionChanged;

    public event EventHandler<SetInitialCameraAngleEventArgs>? InitialCameraAngleSet;

    public event EventHandler<SetImageMediaCropEventArgs>? ImageMediaCropSet;

    public event EventHandler<ForceFitInWindowEventArgs>? ForceFitInWindowChanged;

    public event EventHandler? ResetMode;

    public event EventHandler? MediaReady;

    public event EventHandler? ImageRightClicked;

    public void SetForceFitInWindow(bool forceFitInWindow)
    {
        if (isDisposed) return;

        ForceFitInWindowChanged?.Invoke(this, new ForceFitInWindowEventArgs(forceFitInWindow));
    }

    public void OnMarkerPlaced(string markerDataJson)
    {
        if (isDisposed) return;

        MarkerEvent?.Invoke(this, new MarkerEventArgs(MarkerEvents.MarkerPlaced, markerDataJson));
    }

    public void OnMediaReady()
    {
        if (isDisposed) return;

        MediaReady?.Invoke(this, EventArgs.Empty);
    }

    public void OnMarkerUpdated(string markerDataJson)
    {
        if (isDisposed) return;

        MarkerEvent?.Invoke(this, new MarkerEventArgs(MarkerEvents.MarkerUpdated, markerDataJson));
    }

    public void OnMarkersUpdated(string markerDataJson)
    {
        if (isDisposed) return;

        MarkerEvent?.Invoke(this, new MarkerEventArgs(MarkerEvents.MarkersUpdated, markerDataJson));
    }

    public void OnMarkerRemoved(string markerId)
    {
        if (isDisposed) return;

        MarkerEvent?.Invoke(this, new MarkerEventArgs(MarkerEvents.MarkerRemoved, markerId));
    }

    public void OnMarkerSelected(string markerId)
    {
        if (isDisposed) return;

        MarkerEvent?.Invoke(this, new MarkerEventArgs(MarkerEvents.MarkerSelected, markerId));
    }

    public void OnMouseWheel(double deltaX, double deltaY)
    {
        if (isDisposed) return;

        // Only the vertical delta is negated before the event is raised. For example, a call with
        // (0, 120) reaches subscribers as DeltaX 0 and DeltaY -120.
        MouseWheel?.Invoke(this, new MouseWheelEventArgs(deltaX, -deltaY));
    }

    public void OnMouseDown(
        int button,
        int buttons,
        int clientX, int clientY,
        int movementX, int movementY,
        int pageX, int pageY,
        int screenX, int screenY)
    {
        if (isDisposed) return;

        // The raw integers are passed through unchanged; MouseEventArgs converts the button index
        // and the button bit mask.
        MouseDown?.Invoke(this, new MouseEventArgs(
            button,
            buttons,
            clientX, clientY,
            movementX, movementY,
            pageX, pageY,
            screenX, screenY));
    }

    public void OnSelectionChanged(string selectionChangedJson)
    {
        if (isDisposed) return;

        // The JSON is parsed into a TextRange before any handler runs, so subscribers receive a
        // parsed selection, never raw JSON.
        SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(TextRange.FromJson(selectionChangedJson)));
    }

    public void OnInitialCameraAngleSet(double latitude, double longitude)
    {
        if (isDisposed) return;

        InitialCameraAngleSet?.Invoke(this, new SetInitialCameraAngleEventArgs(latitude, longitude));
    }

    public void OnCancelInitialCameraAngleSet()
    {
        if (isDisposed) return;

        // The user hit cancel so reset the editor mode.
        ResetMode?.Invoke(this, EventArgs.Empty);
    }

    public void OnRightClickImage()
    {
        if (isDisposed) return;

        ImageRightClicked?.Invoke(this, EventArgs.Empty);
    }

    public void OnImageMediaCrop(string cropDataJson)
    {
        if (isDisposed) return;

        var cropData = ThreeSixtyDegreeMediaEditorMessageData<ImageMediaCropResult>.FromJson(cropDataJson);
        // MarkerId is asserted non-null. The region comes from AsRectangle, so Right and Bottom
        // from the crop data play no part.
        ImageMediaCropSet?.Invoke(this, new SetImageMediaCropEventArgs(cropData.MarkerId!, cropData.AsRectangle()));
    }

    public void OnCancelImageMediaCrop()
    {
        if (isDisposed) return;

        // The user hit cancel so reset the editor mode.
        ResetMode?.Invoke(this, EventArgs.Empty);
    }

    internal async Task ResizeImageAsync(float width, float height)
    {
        // After disposal this returns quietly, unlike the initialize and load calls, which throw.
        if (isDisposed) return;

        await EvaluateScriptAsync(ResizeImageJsFunctionName, width, height).ConfigureAwait(true);
    }

    internal async Task InitializeImageAsync(int padding, EditingTextPrompts textPrompts, bool debugMode = false)
    {
        // Disposal here is treated as a caller error, not skipped.
        if (isDisposed) throw new InvalidOperationException($"Cannot call {nameof(InitializeImageAsync)} after {nameof(EditorApi)} is disposed.");

        await EvaluateScriptAsync(
            InitializeJsFunctionName,
            padding,
            textPrompts.ToJson(false),
            debugMode).ConfigureAwait(true);
    }

    /// <summary>
    /// Load an image into the HTML area.
    /// The viewer state is reset;
    /// any previously placed markers are removed
    /// and there is no active hotspot.
    /// </summary>
    /// <param name="imageUri">The path of the image to load. It must exist in the bundle.</param>
    /// <param name="initialLatitude">The latitude to set the camera to when the image is loaded.</param>
    /// <param name="initialLongitude">The longitude to set the camera to when the image is loaded.</param>
    /// <param name="playerAccentColor">The color value to use as the accent in the editor UI</param>
    /// <param name="hotspotColor">The color value to use for all hotspot circles.</param>
    /// <param name="hotspotReveal">True to enable the hotspot reveal function, otherwise false</param>
    /// <param name="pulseMarkers">True pulse the markers</param>
    /// <param name="pulseHotspots">True pulse the hotspots</param>
    /// <param name="slideObjectWidth">The editor object slide width</param>
    /// <param name="slideObjectHeight">The editor object slide height</param>
    /// <param name="markerData">Optional set of data for each marker keyed by its id.</param>
    internal async Task LoadImageAsync(
        string imageUri,
        double initialLatitude,
        double initialLongitude,
        string playerAccentColor,
        string hotspotColor,
        bool hotspotReveal,
        bool pulseMarkers,
        bool pulseHotspots,
        int slideObjectWidth,
        int slideObjectHeight,
        string editorSettings,
        IDictionary<string, string>? markerData = null)
    {
        if (isDisposed) throw new InvalidOperationException($"Cannot call {nameof(LoadImageAsync)} after {nameof(EditorApi)} is disposed.");

        // Yields null when markerData is null or empty; otherwise the values are joined into one
        // JSON array string.
        var markerDataJson = FormatMarkerDataAsJson(markerData);

        // Arguments are passed by position, so this order, with the marker data before
        // editorSettings, is what the LoadImage function receives.
        await EvaluateScriptAsync(
            LoadImageJsFunctionName,
            imageUri,
            initialLatitude,
            initialLongitude,
            playerAccentColor,
            hotspotColor,
            hotspotReveal,
            pulseMarkers,
            pulseHotspots,
            slideObjectWidth,
            slideObjectHeight,
            markerDataJson!,
            editorSettings).ConfigureAwait(true);
    }
    internal async Task SetCameraTargetAsync(float latitude, float longitude)
    {
        if (isDisposed) return;

        await EvaluateScriptAsync(SetCameraTargetJsFunctionName, latitude, longitude).ConfigureAwait(true);
    }

    internal async Task<IDictionary<string, string>?> GetUpdatedImageDataAsync()
    {
        if (isDisposed) throw new InvalidOperationException($"Cannot call {nameof(GetUpdatedImageDataAsync)} after {nameof(EditorApi)} is disposed.");

        // Called without arguments. A null result is replaced by an empty dictionary, so after a
        // successful call the caller gets an empty map, not null.
        var result = await
            host.EvaluateFunctionAsync<IDictionary<string, object>>(GetAllMarkerDataJsFunctionName)
                .ConfigureAwait(true) ??
            new Dictionary<string, object>();

        // Each value is converted with ToString, and null values become empty strings. For
        // example, {a: null} becomes {"a": ""}.
        return result?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToString() ?? "");
    }

    internal async Task<IDictionary<string, string>?> GetMarkerDataAsync(string[]? markerIds = null)
    {
        if (isDisposed) return null;

        // The ids are serialized to JSON text, and a null array becomes the string "null". Unlike
        // the method above, a null script result is returned as null.
        var result = await
            host.EvaluateFunctionAsync<IDictionary<string, object>>(
                    GetAllMarkerDataJsFunctionName,
                    JsonConvert.SerializeObject(markerIds))
                .ConfigureAwait(true);

        return result?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToString() ?? "");
    }

    internal async Task SendEditorMessageAsync(EditorMessages message)
    {
        if (isDisposed) return;

        // Only the message's string value is sent; the generic overload adds the serialized
        // payload as a second argument.
        await EvaluateScriptAsync(SendMessageJsFunctionName, message.StringValue()).ConfigureAwait(true);
    }

    internal async Task SendEditorMessageAsync<T>(EditorMessages message, T messageData)
        where T : IThreeSixtyDegreeMediaEditorMessageData
    {
        if (isDisposed) return;

        await EvaluateScriptAsync(
            SendMessageJsFunctionName,
            message.StringValue(),
            messageData.ToJson(false)).ConfigureAwait(true);
    }

    internal async Task SendBatchedEditorMessageAsync<T>(EditorMessages message, IEnumerable<T> messageDataArray)
        where T : IThreeSixtyDegreeMediaEditorMessageData
    {
        if (isDisposed) return;

        // Each item is serialized on its own and joined into a JSON array in one string. Two items
        // give "[{...},{...}]", and an empty sequence gives "[]".
        var json = "[" + string.Join(",", messageDataArray.Select(item => item.ToJson(false)).ToArray()) + "]";
        var messageEnum = message.StringValue();

        await EvaluateScriptAsync(
            SendMessageJsFunctionName,
            messageEnum,
            json).ConfigureAwait(true);
    }

    /// <summary>
    /// Every script call goes through this helper, so a disposed instance never reaches the host,
    /// even when a caller skipped its own check.
    /// </summary>
    private async Task EvaluateScriptAsync(string functionName, params object[] args)
    {
        if (isDisposed) return;

        await host.EvaluateFunctionAsync(functionName, args).ConfigureAwait(true);
    }

    private string? FormatMarkerDataAsJson(IDictionary<string, string>? markerData)
    {
        if (markerData is null || !markerData.Any())
            return null;

        // Values are inserted verbatim and keys are dropped. For example, values {"id":1} and
        // {"id":2} give [{"id":1},{"id":2}].
        var json = "[" + string.Join(",", markerData.Values) + "]";

        return json;
    }

    public void Dispose()
    {
        // Does not unregister from the host or clear event subscribers; it only makes later
        // callbacks and calls no-ops or throws.
        isDisposed = true;
    }

    /// <summary>
    /// Properties accessible from Javascript
    /// </summary>
    internal class EditorVars : ThreeSixtyDegreeMediaEditorMessageData<EditorVars>
    {
        /// <summary>
        /// The current image crop rectangle if the user is cropping an image media
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public ImageMediaCropResult? ImageMediaCropRectangle;
    }

    /// <summary>
    /// Filled from the crop callback's JSON through public fields.
    /// </summary>
    internal sealed class ImageMediaCropResult
    {
        public string? MarkerId;
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
        public int Width;
        public int Height;

        /// <summary>
        /// Built from Left, Top, Width and Height. For example, Left 10, Top 20, Width 100, Height
        /// 50 gives the rectangle (10, 20, 100, 50), whatever Right and Bottom hold.
        /// </summary>
        public Rectangle AsRectangle() => new(Left, Top, Width, Height);
    }

    internal sealed class SetImageMediaCropEventArgs : EventArgs
    {
        public string MarkerId { get; }

        public Rectangle Region { get; }

        public SetImageMediaCropEventArgs(string markerId, Rectangle region)
        {
            MarkerId = markerId;
            Region = region;
        }
    }

    /// <summary>Represents the results of a selection in the HTML UI.</summary>
    internal sealed class SelectionChangedEventArgs(TextRange textRange) : EventArgs
    {
        public TextRange Selection { get; } = textRange;
    }

    internal sealed class MouseWheelEventArgs(double deltaX, double deltaY) : EventArgs
    {
        public double DeltaX { get; } = deltaX;

        public double DeltaY { get; } = deltaY;
    }

    internal sealed class MouseEventArgs(
        int button,
        int buttons,
        int clientX,
        int clientY,
        int movementX,
        int movementY,
        int pageX,
        int pageY,
        int screenX,
        int screenY)
        : EventArgs
    {
        /// <summary>
        /// Indices 0 to 4 map to named buttons. Any other value falls to default(MouseButton),
        /// which in WPF is MouseButton.Left because its value is 0.
        /// </summary>
        public MouseButton Button { get; } = button switch
        {
            0 => MouseButton.Left,
            1 => MouseButton.Middle,
            2 => MouseButton.Right,
            3 => MouseButton.XButton1,
            4 => MouseButton.XButton2,
            _ => default
        };

        /// <summary>
        /// Flag i is true when bit 2^i is set. For example, buttons 5 (1 + 4) gives [true, false,
        /// true, false, false]. The flag order follows the bit order, not the Button numbering
        /// above.
        /// </summary>
        public bool[] Buttons { get; } = new[]
        {
            (buttons & 1) != 0,
            (buttons & 2) != 0,
            (buttons & 4) != 0,
            (buttons & 8) != 0,
            (buttons & 16) != 0
        };

        public int ClientX { get; } = clientX;

        public int ClientY { get; } = clientY;

        /// <summary>
        /// movement values are exposed as deltas.
        /// </summary>
        public int DeltaX { get; } = movementX;

        public int DeltaY { get; } = movementY;

        public int PageX { get; } = pageX;

        public int PageY { get; } = pageY;

        public int ScreenX { get; } = screenX;

        public int ScreenY { get; } = screenY;
    }

    internal sealed class ForceFitInWindowEventArgs(bool forceFitInWindow) : EventArgs
    {
        internal bool ForceFitInWindow { get; } = forceFitInWindow;
    }

    internal sealed class MarkerEventArgs(MarkerEvents markerEvent, string data) : EventArgs
    {
        internal MarkerEvents MarkerEvent { get; } = markerEvent;

        internal string Data { get; } = data;
    }

    internal sealed class SetInitialCameraAngleEventArgs(double latitude, double longitude) : EventArgs
    {
        internal double Latitude { get; } = latitude;

        internal double Longitude { get; } = longitude;
    }

    internal enum MarkerEvents
    {
        MarkerPlaced,
        MarkerRemoved,
        MarkerUpdated,
        MarkersUpdated,
        MarkerSelected
    }
}
