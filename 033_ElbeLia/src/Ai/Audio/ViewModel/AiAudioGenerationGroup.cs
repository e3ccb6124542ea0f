/*
 * Holds one generation request's id, display text, closed-caption choice and request time, and
 * raises a change notification when its expanded state changes.
 */
using System;

namespace ElbeLia.Ai.Audio.ViewModel;

internal class AiAudioGenerationGroup : NotifyPropertyChangedSource
{
    /// <summary>
    /// sets a value indicating if this item is expanded or not.
    /// </summary>
    private bool isExpanded;

    public AiAudioGenerationGroup(string id, string display, bool closedCaptionsGenerated)
    {
        Id = id;
        Display = display;
        ClosedCaptionsGenerated = closedCaptionsGenerated;
        // Local time stamped at construction; the sound-effect view sorts groups by it in
        // descending order, so newer requests come first.
        RequestedTime = DateTime.Now;
        // Set through the property so a notification is raised; each new group starts expanded.
        IsExpanded = true;
    }

    public string Id { get; }

    public string Display { get; }

    public bool ClosedCaptionsGenerated { get; }

    public DateTime RequestedTime { get; }

    public bool IsExpanded
    {
        get => isExpanded;
        set
        {
            isExpanded = value;
            NotifyPropertyChanged(nameof(IsExpanded));
        }
    }
}
