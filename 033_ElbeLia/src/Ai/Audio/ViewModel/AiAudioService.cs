/*
 * Base view-model for one selectable audio service in the AI audio dialog: subclasses supply the
 * header, icon, tab, footer and back-navigation settings and the interaction-set data, while the
 * base handles selection and analytics. The selection command asks the parent dialog to select
 * this service by its type, and setting IsSelected to true runs OnBeforeSelected before the field
 * changes and the notification fires. The session id stays Guid.Empty until SetSession creates
 * one, and later calls replace it only when SessionRefreshesOnVisit is true. Analytics calls merge
 * the caller's properties with the interaction-set data, and prompt-summary calls merge in the
 * reporter's summary first.
 */
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Analytics;
using ElbeLia.Ai.AiAnalytics;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ElbeLia.Ai.Audio.ViewModel;

internal abstract class AiAudioService : NotifyPropertyChangedSource
{
    protected const string InteractionSetResourceType = "audio";
    protected const string AllValue = "all";

    protected const bool InteractionSetHasSourceContent = false;

    protected AiAudioDialogViewModel parent;
    
    private bool isSelected;
    protected readonly IAiAudioAnalyticsReporter analyticsReporter;
    private readonly AiAnalyticsHelper aiAnalyticsHelper;

    /// <summary>
    /// We store the ID of the current generation session.
    /// </summary>
    protected Guid sessionId = Guid.Empty;
    protected AiAudioService(AiAudioDialogViewModel parent, IAiAudioAnalyticsReporter analyticsReporter, AiAnalyticsHelper aiAnalyticsHelper)
    {
        this.parent = parent;
        // The lambda reads the virtual ServiceType when the command runs, not during base
        // construction, so the subclass's value is used.
        SelectedCommand = new Command(_ => parent.SelectService(ServiceType));
        this.analyticsReporter = analyticsReporter;
        this.aiAnalyticsHelper = aiAnalyticsHelper;
    }

    public abstract AiAudioServiceType ServiceType { get; }

    public abstract string Header { get; }

    public abstract IconType Icon { get; }

    public abstract bool IsTab { get; }

    public virtual bool ShowSparkles => false;

    public abstract bool HideFooter { get; }

    public abstract AiAudioServiceType? BackToServiceType { get; }

    public abstract string BackButtonText { get; }

    public abstract bool ShowAddedVoices { get; }

    /// <summary>
    /// sets a value indicating if this session refreshes when switching between ai tabs.
    /// </summary>
    public virtual bool SessionRefreshesOnVisit => false;

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            // The hook runs while isSelected still holds the old value, so an override can see the
            // previous state.
            if (value)
                OnBeforeSelected();

            isSelected = value;
            NotifyPropertyChanged(nameof(IsSelected));
        }
    }

    public ICommand SelectedCommand { get; }

    public abstract InteractionSetData InteractionSetData { get; }

    internal virtual void UseVoice(AiConnectVoice voice)
    {

    }

    internal void SetSession()
    {
        // Empty means no session has started yet; with refresh off, the first call creates an id
        // and later calls keep it, while with refresh on every call creates a new one.
        if (sessionId == Guid.Empty || SessionRefreshesOnVisit)
        {
            sessionId = Guid.NewGuid();
        }
    }

    internal virtual void OnBeforeSelected()
    {

    }

    internal void TrackAnalytics(string eventName, IDictionary<string, object> properties)
    {
        // Combines the caller's properties with the analytics data built from this service's
        // InteractionSetData before reporting.
        var allProperties = properties.Merge(aiAnalyticsHelper.GetInteractionSetAnalyticsData(InteractionSetData));

        analyticsReporter.TrackAnalytics(eventName, allProperties);
    }

    internal void TrackPromptSummaryAnalytics(string eventName, IDictionary<string, object> properties)
    {
        // Summary data is merged here, and TrackAnalytics then merges the interaction-set data, so
        // the reported dictionary draws on all three sources.
        var allProperties = properties.Merge(analyticsReporter.GetPromptSummaryAnalytics());

        TrackAnalytics(eventName, allProperties);
    }

    internal virtual void TrackInsertionAnalytics(string eventName, IDictionary<string, object> properties)
    {

    }
}
