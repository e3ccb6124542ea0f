using System;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Target and time for timeline seek actions.
/// </summary>
public interface ITargetTimeData : IXElementCreator
{
    /// <summary>
    /// GUID of the timeline or media being sought.
    /// </summary>
    Guid Target { get; set; }
    
    /// <summary>
    /// Absolute seek position in seconds.
    /// </summary>
    double TimeSeconds { get; set; }
    
    // legacy from seek timeline action
    int CuePoint { get; set; }

    /// <summary>
    /// When true, the time is read from a variable instead of the stored value.
    /// </summary>
    bool UseVariableReference { get; set; }

    /// <summary>
    /// Offset used when UseRelativeTime is true.
    /// </summary>
    double RelativeTime { get; set; }

    /// <summary>
    /// Gets or sets the playback state of the timeline.
    /// </summary>
    Zaldaren.Enums.SeekPlaybackState PlaybackState { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="PlaybackState"/> is applied.
    /// </summary>
    bool ModifyPlaybackState { get; set; }

    /// <summary>
    /// Selects RelativeTime over TimeSeconds.
    /// </summary>
    bool UseRelativeTime { get; set; }

    ITriggerData TriggerData { get; set; }
}
