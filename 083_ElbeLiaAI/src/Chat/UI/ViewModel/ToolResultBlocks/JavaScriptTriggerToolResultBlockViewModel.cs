/*
 * View model for a tool result that streams JavaScript for a trigger on a slide. The constructor
 * registers JavaScript with the base class's streaming parser, so argument chunks fill it in, and
 * each change raises ContentAdded. The block starts in the streaming state. Activate ends
 * streaming and marks the block active, and Deactivate clears only the active flag. Button
 * visibilities are computed from IsActive, IsStreaming and IsPreviewActive, and each setter
 * re-raises the properties that depend on it.
 */
using System.Windows;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

internal class JavaScriptTriggerToolResultBlockViewModel : MessageResultBlockViewModel, IAnimateInToolBlock
{
    private string? title;
    private string? javaScript;
    private bool isActive;
    /// <summary>
    /// Starts true, so IsEnabled is false and the preview and trigger buttons show until Activate
    /// runs.
    /// </summary>
    private bool isStreaming = true;
    private bool isPreviewActive;
    private ToolResultBlockWideButtonViewModel? previewButton;
    
    public ITriggerBase? Trigger { get; set; }
    public string? SlideId { get; set; }

    public string? Title
    {
        get => title;
        set => SetField(ref title, value);
    }

    public string? JavaScript
    {
        get => javaScript;
        set
        {
            if (SetField(ref javaScript, value))
            {
                OnContentAdded();
            }
        }
    }

    public ToolResultBlockWideButtonViewModel? PreviewButton
    {
        get => previewButton;
        set => SetField(ref previewButton, value);
    }

    public bool IsActive 
    { 
        get => isActive;
        private set
        {
            if (SetField(ref isActive, value))
            {
                NotifyPropertiesChanged(nameof(PreviewButtonVisibility), nameof(RestoreButtonVisibility), nameof(TriggerButtonVisibility));
            }
        }
    }

    public Visibility PreviewButtonVisibility
    {
        get
        {
            // Hidden rather than Collapsed keeps the button's space. It is visible while streaming
            // or active, and hidden only after Deactivate.
            if (!IsActive && !IsStreaming)
                return Visibility.Hidden;
            return Visibility.Visible;
        }
    }

    public Visibility TriggerButtonVisibility
    {
        get
        {
            // Collapsed while a preview runs, or once the block has been deactivated after
            // streaming.
            if (IsPreviewActive || (!IsActive && !IsStreaming))
                return Visibility.Collapsed;
            return Visibility.Visible;
        }
    }

    public Visibility RestoreButtonVisibility
    {
        get
        {
            // isActive starts false, so the restore button also shows during streaming; after
            // Activate it collapses.
            if (!IsActive)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }
    }

    public Visibility CopyButtonVisibility
    {
        get
        {
            return Visibility.Visible;
        }
    }

    public bool IsEnabled
    {
        get
        {
            return !IsStreaming;
        }
    }

    public bool IsStreaming
    {
        get => isStreaming;
        private set
        {
            if (SetField(ref isStreaming, value))
            {
                NotifyPropertiesChanged(nameof(PreviewButtonVisibility), nameof(TriggerButtonVisibility), nameof(IsEnabled));
            }
        }
    }

    public bool IsPreviewActive
    {
        get => isPreviewActive;
        set
        {
            if (SetField(ref isPreviewActive, value))
            {
                // Only the trigger button depends on the preview flag, so only its visibility is
                // re-raised.
                OnPropertyChanged(nameof(TriggerButtonVisibility));
            }
        }
    }

    public System.Collections.ObjectModel.ObservableCollection<ToolResultBlockButtonViewModel> RightButtons { get; } = [];

    public JavaScriptTriggerToolResultBlockViewModel()
    {
        // The base constructor has already registered Message, so the parser feeds both
        // properties.
        streamingJsonParser.AddStreamingProperty(nameof(JavaScript), value => JavaScript = value);
    }

    public void Activate()
    {
        // After this, IsEnabled is true, the preview button shows, the trigger button shows unless
        // a preview is active, and the restore button collapses.
        IsStreaming = false;
        IsActive = true;
    }

    public void Deactivate()
    {
        // IsStreaming stays false, so the preview button becomes Hidden, the trigger button
        // collapses and the restore button shows.
        IsActive = false;
    }
}
