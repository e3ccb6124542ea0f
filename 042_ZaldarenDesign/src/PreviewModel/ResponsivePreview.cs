/*
 * Drives one embedded player preview at a time for a chosen device size. BeginPreview stores the
 * content provider and project and, under DebugPreview, copies preview assets to a local bootstrap
 * folder. It then creates a frame through the injected factory and subscribes to its
 * notifications. Those notifications update AbsoluteSlideId and raise PreviewStopped and
 * NotificationReceived. EndPreview disposes the subscriptions and the frame, and it must run
 * before the next BeginPreview. The navigation, variable and trigger methods forward straight to
 * the current frame, so they need an active preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using Zaldaren.Player;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using Newtonsoft.Json.Linq;
using Zaldaren.Model.Player;
using EventArgs = System.EventArgs;

namespace Zaldaren.Design.PreviewModel;

sealed class ResponsivePreview : IResponsivePreview
{
    /// <summary>
    /// Removed wherever it appears in a path before the path reaches the frame, so "_player.slide1"
    /// becomes "slide1".
    /// </summary>
    const string PlayerHeader = "_player.";
    const string DefaultRemotePreviewAddress = "http://localhost:3000";
    const string RemotePreviewAddressEnvVariable = "REMOTE_PREVIEW_ADDRESS";
    const string DsBootstrapAssetEnvVariable = "DS_BOOTSTRAP_ASSET_FOLDER";

    /// <summary>
    /// Subfolders of the preview folder that are mirrored to the bootstrap root in debug preview.
    /// </summary>
    static readonly string[] RemotePreviewAssetDirectories = { "story_content", @"html5\data", "mobile"};
    static readonly string DefaultBootstrapAssetRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), @"Source\ds-bootstrap\demo");
    /// <summary>
    /// Read once when the type is initialized, so later changes to the environment variable have no
    /// effect.
    /// </summary>
    static readonly string? BootstrapAssetRootEnvOverride = Environment.GetEnvironmentVariable(DsBootstrapAssetEnvVariable);

    static readonly Size TabletScreenSize = new(768, 1024);
    static readonly Size PhoneScreenSize = new(370, 665);

    /// <summary>
    /// Landscape entries swap width and height, so the tablet goes from 768×1024 in portrait to
    /// 1024×768 in landscape. Desktop has no entry here and is sized from the project instead.
    /// </summary>
    static readonly Dictionary<ResponsivePreviewDevice, Size> SizeMap = new()
    {
        { ResponsivePreviewDevice.TabletLandscape, new Size(TabletScreenSize.Height, TabletScreenSize.Width) },
        { ResponsivePreviewDevice.TabletPortrait, TabletScreenSize },
        { ResponsivePreviewDevice.PhoneLandscape, new Size(PhoneScreenSize.Height, PhoneScreenSize.Width) },
        { ResponsivePreviewDevice.PhonePortrait, PhoneScreenSize }
    };

    ResponsivePreviewDevice device = ResponsivePreviewDevice.Desktop;
    IPlayerContentProvider playerContentProvider;
    IProject project;
    IPreviewFrame currentPreviewFrame;
    string absoluteSlideId;
    readonly Func<IJavaScriptHost, ResponsivePreviewDevice, IPreviewFrame> previewFrameFactory;
    /// <summary>
    /// Filled by SetPreviewFrame and emptied by EndPreview.
    /// </summary>
    readonly List<IDisposable> previewNotificationSubscriptions = [];

    public ResponsivePreview(Func<IJavaScriptHost, ResponsivePreviewDevice, IPreviewFrame> previewFrameFactory)
    {
        this.previewFrameFactory = previewFrameFactory;
    }

    public void Dispose()
    {
        foreach (var disposable in previewNotificationSubscriptions)
        {
            disposable?.Dispose();
        }
        currentPreviewFrame?.Dispose();
    }
        
    public event EventHandler DeviceChanged;

    public event EventHandler PreviewStopped;

    public event EventHandler<EventArgs<PreviewNotification>> NotificationReceived;
    public event EventHandler PreviewStarted;
    public event EventHandler AbsoluteSlideIdChanged;

    /// <summary>
    /// Assigning the same value does nothing. Otherwise the new device is pushed to any active
    /// frame before DeviceChanged fires.
    /// </summary>
    public ResponsivePreviewDevice Device
    {
        get => device;
        set
        {
            if (device == value)
            {
                return;
            }
            device = value;
            currentPreviewFrame?.SetDevice(device);
            DeviceChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Empty until a project is set. Under DebugPreview the environment variable is read on every
    /// access and falls back to the localhost default. Otherwise the address is the frame page in
    /// the project's preview folder.
    /// </summary>
    public string Address => project == null
        ? string.Empty
        : FeatureExtensions.IsAvailable(Features.DebugPreview)
            ? Environment.GetEnvironmentVariable(RemotePreviewAddressEnvVariable) ?? DefaultRemotePreviewAddress
            : Path.Combine(project.PreviewFolder, "preview-frame.html");

    public Size ScreenSize => Device == ResponsivePreviewDevice.Desktop
        ? ProjectSize
        : SizeMap[Device];

    /// <summary>
    /// Null-conditional access makes this false when no provider or frame data is set.
    /// </summary>
    public bool SizeToFit => Device == ResponsivePreviewDevice.Desktop && playerContentProvider?.PlayerFrameData?.PlayerType == "unified";

    /// <summary>
    /// Dereferences playerContentProvider, so desktop ScreenSize needs BeginPreview to have run.
    /// </summary>
    Size ProjectSize => playerContentProvider.PlayerContent.SizeWithFrame;

    /// <summary>
    /// Set from the slide-in notification; the change event fires only when the value actually
    /// changes.
    /// </summary>
    public string AbsoluteSlideId
    {
        get => absoluteSlideId;
        private set
        {
            if (absoluteSlideId == value)
            {
                return;
            }

            absoluteSlideId = value;
            AbsoluteSlideIdChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// PreviewStarted fires before the new provider and project are stored. If a previous preview
    /// was not ended, SetPreviewFrame throws, but only after this state has been replaced and the
    /// assets copied.
    /// </summary>
    public void BeginPreview(IPlayerContentProvider newPlayerContentProvider, IProject newProject, IJavaScriptHost javaScriptHost)
    {
        PreviewStarted?.Invoke(this, EventArgs.Empty);

        playerContentProvider = newPlayerContentProvider;
        project = newProject;

        if (FeatureExtensions.IsAvailable(Features.DebugPreview))
        {
            CopyPreviewAssetsToRemote();
        }

        SetPreviewFrame(previewFrameFactory(javaScriptHost, Device));
        return;

        // Overwrites existing files. Directory.GetFiles throws if any of the listed subfolders is
        // missing from the preview folder.
        void CopyPreviewAssetsToRemote()
        {
            foreach (var file in RemotePreviewAssetDirectories.SelectMany(
                         directory => Directory.GetFiles(Path.Combine(project.PreviewFolder, directory), "*", SearchOption.AllDirectories)))
            {
                // The preview folder path is replaced case-insensitively by the bootstrap root.
                // For example, with preview folder C:\p, the file C:\p\mobile\a.js maps to
                // <root>\mobile\a.js.
                var target = file.Replace(project.PreviewFolder, BootstrapAssetRootEnvOverride ?? DefaultBootstrapAssetRoot, StringComparison.OrdinalIgnoreCase);
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                File.Copy(file, target, true);
            }
        }
    }

    /// <summary>
    /// Nulling the frame lets the next BeginPreview pass the guard in SetPreviewFrame. A repeated
    /// call is harmless.
    /// </summary>
    public void EndPreview()
    {
        foreach (var disposable in previewNotificationSubscriptions)
        {
            disposable?.Dispose();
        }

        previewNotificationSubscriptions.Clear();

        currentPreviewFrame?.Dispose();
        currentPreviewFrame = null;
    }

    /// <summary>
    /// Like the other forwarding members, this throws NullReferenceException when no preview is
    /// active.
    /// </summary>
    public Task<string> GetVariableAsync(string name)
    {
        return currentPreviewFrame.GetVariableAsync(name);
    }

    public void SetVariable(string name, string value)
    {
        currentPreviewFrame.SetVariable(name, value);
    }

    public void GoTo(string path)
    {
        currentPreviewFrame.GoTo(RemovePlayerHeader(path));
    }

    public void ResetPlayer(string path)
    {
        currentPreviewFrame.ResetPlayer(RemovePlayerHeader(path));
    }

    /// <summary>
    /// Maps the step reset onto the frame's slide reset.
    /// </summary>
    public void ResetStep(string path)
    {
        currentPreviewFrame.ResetSlide(RemovePlayerHeader(path));
    }

    public void ReloadPlayer()
    {
        currentPreviewFrame.ReloadPlayer();
    }

    public void SetPlaybackOptions(ResponsivePlayerOrientation viewPhonePlayerOrientation, ResponsivePlayerOrientation viewTabletPlayerOrientation)
    {
        currentPreviewFrame.SetPlaybackOptions(viewPhonePlayerOrientation, viewTabletPlayerOrientation);
    }

    public void SetTrigger(string id, string code, string descriptorJson)
    {
        currentPreviewFrame.SetTrigger(id, code, descriptorJson);
    }

    public Task<List<string>> GetVisibleLayerIds() => currentPreviewFrame.GetVisibleLayerIds();

    static string RemovePlayerHeader(string path)
    {
        return path.Replace(PlayerHeader, string.Empty, StringComparison.Ordinal);
    }

    /// <summary>
    /// The frame was created with the device at factory time. It is set again after subscribing so
    /// that the frame matches the current Device.
    /// </summary>
    void SetPreviewFrame(IPreviewFrame previewFrame)
    {
        if (currentPreviewFrame != null)
        {
            throw new InvalidOperationException("Previous review has not ended. Call EndPreview() to end the previous preview.");
        }

        currentPreviewFrame = previewFrame;

        previewNotificationSubscriptions.Add(previewFrame.Notification.CreateSubscription("PREVIEW_SLIDE_IN_COMPLETE", paramsObject =>
        {
            AbsoluteSlideId = ExtractNotificationParameter(paramsObject).Replace(PlayerHeader, string.Empty, StringComparison.Ordinal);
        }));

        previewNotificationSubscriptions.Add(previewFrame.Notification.CreateSubscription("PREVIEW_CLOSE_WND",
            paramsObject =>
            {
                OnPreviewStopped();
            }));

        // Adds one subscription per known notification type, each raising NotificationReceived
        // with that type.
        previewNotificationSubscriptions.AddRange(PreviewNotification.AllNotificationTypes.Select(
            notificationType => previewFrame.Notification.CreateSubscription(notificationType.PlayerPreviewNotificationName,
                paramsObject =>
                {
                    OnNotificationReceived(notificationType);
                })
            ));

        previewFrame.SetDevice(device);
    }

    void OnNotificationReceived(PreviewNotification notification)
    {
        NotificationReceived?.Invoke(this, Zaldaren.ThreeSixty.Model.EventArgsFactory.Create(notification));
    }

    void OnPreviewStopped()
    {
        PreviewStopped?.Invoke(this, EventArgs.Empty);
    }
        
    /// <summary>
    /// The parameters must be a JArray, or the cast throws. An empty array gives an empty string;
    /// otherwise the first element's text is returned.
    /// </summary>
    static string ExtractNotificationParameter(object paramsObject)
    {
        var arr = (JArray) paramsObject;
        return !arr.Any() ? string.Empty : arr[0].ToString();
    }
}
