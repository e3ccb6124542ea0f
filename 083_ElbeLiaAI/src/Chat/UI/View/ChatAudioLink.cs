/*
 * Builds an inline hyperlink made of an icon, an optional label and spacer runs, which plays audio
 * resolved from a text reference. The reference goes through GetOrCreateAudio: a known voice name
 * may first be swapped for its preview URL, then a cache key is formed and ResolveAudio tries a
 * URL, then the two audio iteration services, then a project asset. Resolved audio sits in a
 * static cache shared by every link until StopAndClearCachedAudio empties it. Clicks come from a
 * press-and-release on the icon or from the Space key, and the link reports itself to automation
 * as a button.
 */
using ElbeLia.Ai.Audio;
using ElbeLia.Ai.Audio.ViewModel;
using Hyperlink = System.Windows.Documents.Hyperlink;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Documents;
using System.Windows.Input;
using Autofac;
using Zaldaren.Design;
using Zaldaren.Internal;
using ElbeLia.AI.Audio;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.Chat.Tools.AiAudio;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Services;
using Zaldaren.Wpf.Icons;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.UI.View;

internal sealed class ChatAudioLink : Hyperlink
{
    public static readonly DependencyProperty IsIconMouseOverProperty =
        DependencyProperty.Register(nameof(IsIconMouseOver), typeof(bool), typeof(ChatAudioLink), new PropertyMetadata(false));

    /// <summary>
    /// Shared by all instances and compared ordinally; only successful resolutions with a non-null
    /// key are stored, so a failed lookup is retried by the next link with the same reference.
    /// </summary>
    private static readonly Dictionary<string, ChatLinkPlayableAudio> AudioByReference = new(StringComparer.Ordinal);

    private readonly Icon icon;
    /// <summary>
    /// Set by a press on the icon and cleared on release or capture loss, so a release that did not
    /// start on the icon never clicks.
    /// </summary>
    private bool isIconPressed;

    static ChatAudioLink()
    {
        // Points the default style key at this type so a theme style written for ChatAudioLink is
        // used instead of the plain Hyperlink style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatAudioLink), new FrameworkPropertyMetadata(typeof(ChatAudioLink)));
    }

    public ChatAudioLink(string reference, string label)
    {
        Label = label ?? string.Empty;
        // When nothing resolves, Audio is null and the link is disabled; the IsEnabled checks in
        // the mouse and Space handlers then block every click path.
        Audio = GetOrCreateAudio(reference);
        DataContext = Audio;
        IsEnabled = Audio != null;

        // The icon's DataContext is this link rather than the audio, so bindings on the icon
        // resolve against link properties such as IsIconMouseOver.
        icon = new Icon
        {
            DataContext = this,
        };

        icon.MouseLeftButtonDown += OnIconMouseLeftButtonDown;
        icon.MouseLeftButtonUp += OnIconMouseLeftButtonUp;
        icon.LostMouseCapture += OnIconLostMouseCapture;
        icon.MouseEnter += OnIconMouseEnter;
        icon.MouseLeave += OnIconMouseLeave;

        Inlines.Add(new InlineUIContainer(icon) { BaselineAlignment = BaselineAlignment.Center });
        // Spacer runs sit on both sides of the label; with an empty label the link is just the
        // icon followed by two spacers.
        Inlines.Add(new Run("\u2005"));

        if (!string.IsNullOrEmpty(Label))
        {
            Inlines.Add(new Run(Label));
        }

        Inlines.Add(new Run("\u2005"));
        // The icon style is looked up on Loaded, because resource lookup needs the link to be
        // placed in its tree first.
        Loaded += OnLoaded;
        AddHandler(System.Windows.Controls.ToolTipService.ToolTipOpeningEvent, new System.Windows.Controls.ToolTipEventHandler(OnToolTipOpening));
        AddHandler(System.Windows.Controls.ToolTipService.ToolTipClosingEvent, new System.Windows.Controls.ToolTipEventHandler(OnToolTipClosing));
    }

    public bool IsIconMouseOver
    {
        get => (bool)GetValue(IsIconMouseOverProperty);
        set => SetValue(IsIconMouseOverProperty, value);
    }

    public string Label { get; }

    public PlayableAudio? Audio { get; }

    /// <summary>
    /// Cancels pending plays on every cached audio, stops the shared player only when it is playing
    /// a chat-link audio, then drops all cache entries, so later links resolve their references
    /// again.
    /// </summary>
    public static void StopAndClearCachedAudio()
    {
        foreach (var audio in AudioByReference.Values)
        {
            audio.CancelPendingPlay();
        }

        AiAudioPlayer.Instance.StopIfCurrentIs<ChatLinkPlayableAudio>();
        AudioByReference.Clear();
    }

    /// <summary>
    /// Example: reference "Ava" that is not a URL and matches a known voice with a valid URL
    /// becomes that URL, which is also its cache key. Without a match, the key is the project Guid
    /// in "N" format, then ":Ava". With no current project the key is null, so the audio is
    /// resolved on every call and never cached.
    /// </summary>
    private static ChatLinkPlayableAudio? GetOrCreateAudio(string? reference)
    {
        if (string.IsNullOrWhiteSpace(reference))
        {
            return null;
        }

        reference = GetVoicePreviewUrl(reference) ?? reference;

        var key = GetCacheKey(reference);
        if (key != null && AudioByReference.TryGetValue(key, out var cached))
        {
            return cached;
        }

        var audio = ResolveAudio(reference);
        if (audio != null && key != null)
        {
            AudioByReference[key] = audio;
        }

        return audio;
    }

    /// <summary>
    /// Returns null for input that is already a valid URL, and when no known voice matches or its
    /// URL is not valid; the caller then keeps the original reference.
    /// </summary>
    private static string? GetVoicePreviewUrl(string reference)
    {
        if (UrlHelper.IsValidUrl(reference))
        {
            return null;
        }

        var voice = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<VoiceResolver>().FindKnownVoice(reference);
        var url = voice?.Url;
        return UrlHelper.IsValidUrl(url) ? url : null;
    }

    /// <summary>
    /// URLs are global keys, while other references are scoped to the current project so the same
    /// id in two projects does not share an entry.
    /// </summary>
    private static string? GetCacheKey(string reference)
    {
        if (UrlHelper.IsValidUrl(reference))
        {
            return reference;
        }

        var project = ProjectProvider.Current;
        return project == null ? null : $"{project.Guid:N}:{reference}";
    }

    /// <summary>
    /// Resolution order is URL, then the first iteration service, then the second, then a project
    /// asset whose Guid equals the reference; the first hit wins.
    /// </summary>
    private static ChatLinkPlayableAudio? ResolveAudio(string reference)
    {
        if (UrlHelper.IsValidUrl(reference))
        {
            return ChatLinkPlayableAudio.FromUrl(reference);
        }

        // The || short-circuits, so the second service is asked only when the first reports no
        // file; both write into the same filePath.
        if (Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Tools.AiAudio.AudioIterationService>().TryGetAudioFilePath(reference, out var filePath)
            || Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Tools.AiAudioV2.Services.AudioIterationService>().TryGetAudioFilePath(reference, out filePath))
        {
            return ChatLinkPlayableAudio.FromLocalFile(filePath);
        }

        var project = ProjectProvider.Current;
        if (project == null || !Guid.TryParse(reference, out var guid))
        {
            return null;
        }

        return TryGetLocalFile(project.Assets.FindAsset(guid), out var localPath)
            ? ChatLinkPlayableAudio.FromLocalFile(localPath)
            : null;
    }

    /// <summary>
    /// Writes the asset to a temporary file on each call; returns false with a null path for a null
    /// or missing asset, or when the save gives back an empty path.
    /// </summary>
    private static bool TryGetLocalFile(IAsset? asset, out string filePath)
    {
        filePath = null!;

        if (asset == null || asset.IsMissing)
        {
            return false;
        }

        filePath = asset.SaveAssetToTempFile();
        return !string.IsNullOrEmpty(filePath);
    }

    protected override AutomationPeer OnCreateAutomationPeer()
    {
        return new ChatAudioLinkAutomationPeer(this);
    }

    /// <summary>
    /// Space activates the link once per press because repeats are ignored; any other key, or a
    /// handled or disabled case, falls through to the base Hyperlink handling.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e != null && !e.Handled && e.Key == Key.Space && !e.IsRepeat && IsEnabled)
        {
            OnClick();
            e.Handled = true;
            return;
        }

        base.OnKeyDown(e);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (icon.Style == null && TryFindResource("ChatAudioLinkIconStyle") is Style style)
        {
            icon.Style = style;
        }
    }

    /// <summary>
    /// The tooltip is moved only when the link has keyboard focus, anchoring it 4 units below the
    /// icon; tooltips opened by the mouse keep their default placement.
    /// </summary>
    private void OnToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
    {
        if (!IsKeyboardFocused)
        {
            return;
        }

        System.Windows.Controls.ToolTipService.SetPlacementTarget(this, icon);
        System.Windows.Controls.ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
        System.Windows.Controls.ToolTipService.SetVerticalOffset(this, 4);
    }

    private void OnToolTipClosing(object sender, System.Windows.Controls.ToolTipEventArgs e)
    {
        // Clearing the three values on close restores default placement, so a later
        // mouse-triggered tooltip is not pinned to the icon.
        ClearValue(System.Windows.Controls.ToolTipService.PlacementTargetProperty);
        ClearValue(System.Windows.Controls.ToolTipService.PlacementProperty);
        ClearValue(System.Windows.Controls.ToolTipService.VerticalOffsetProperty);
    }

    /// <summary>
    /// Focus is taken and the mouse captured so the release still reaches the icon if the pointer
    /// moves off it; marking the press handled stops it from travelling further up the route.
    /// </summary>
    private void OnIconMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!IsEnabled || e.Handled)
        {
            return;
        }

        Focus();
        isIconPressed = true;
        icon.CaptureMouse();
        e.Handled = true;
    }

    private void OnIconMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (!isIconPressed)
        {
            return;
        }

        isIconPressed = false;
        if (icon.IsMouseCaptured)
        {
            icon.ReleaseMouseCapture();
        }

        // A click fires only if the pointer is still over the icon at release, so dragging off the
        // icon before releasing cancels it.
        if (IsEnabled && icon.IsMouseOver)
        {
            OnClick();
        }

        e.Handled = true;
    }

    private void OnIconLostMouseCapture(object sender, MouseEventArgs e)
    {
        isIconPressed = false;
    }

    /// <summary>
    /// Hover is only turned on when enabled, while leaving always clears it; SetCurrentValue
    /// changes the value without replacing any binding or style setter on the property.
    /// </summary>
    private void OnIconMouseEnter(object sender, MouseEventArgs e)
    {
        if (!IsEnabled)
        {
            return;
        }

        SetCurrentValue(IsIconMouseOverProperty, true);
    }

    private void OnIconMouseLeave(object sender, MouseEventArgs e)
    {
        SetCurrentValue(IsIconMouseOverProperty, false);
    }

    /// <summary>
    /// Makes screen readers and UI automation treat the link as a button, matching its
    /// click-to-play behaviour.
    /// </summary>
    private sealed class ChatAudioLinkAutomationPeer : HyperlinkAutomationPeer
    {
        public ChatAudioLinkAutomationPeer(ChatAudioLink owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Button;
        }
    }
}
