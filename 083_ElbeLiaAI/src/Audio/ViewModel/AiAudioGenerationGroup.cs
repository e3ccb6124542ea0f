/*
 * Holds the fixed details of one batch of audio generations, plus an expanded flag that notifies
 * bindings whenever it is set.
 */
using System;
using System.Windows;

namespace ElbeLia.AI.Audio.ViewModel
{
    /// <summary>
    /// Represents a group of audio generations
    /// </summary>
    internal class AiAudioGenerationGroup : NotifyPropertyChangedSource
    {
        public string Id { get; }
        public string Display { get; }
        public bool ClosedCaptionsGenerated { get; }
        public DateTime RequestedTime { get; }
        
        private bool _isExpanded = false;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // The change notice is raised on every assignment, even when the value is
                // unchanged.
                _isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
            }
        }

        public AiAudioGenerationGroup(string id, string display, bool closedCaptionsGenerated)
        {
            Id = id;
            Display = display;
            ClosedCaptionsGenerated = closedCaptionsGenerated;
            // Local clock time taken when the group is created.
            RequestedTime = DateTime.Now;
            // Set through the property, so each new group starts expanded.
            IsExpanded = true;
        }
    }
}
