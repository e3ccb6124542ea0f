using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Storyline.Recording;

/// <summary>
/// A class for the recording shortcuts.
/// </summary>
[Schema("shortCut")]
public sealed class ShortcutModel : ModelLeafElement
{
    /// <summary>
    /// DateTime.MinValue in EventTime and 0 in the marker ids mark an unset shortcut.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ShortcutModel>(deep);
    }

    /// <summary>
    /// Gets or sets a value indicating whether isShiftDown.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is shift down]; otherwise, <c>false</c>.
    /// </value>
    [Schema("shift")]
    public BooleanValue IsShiftDown { get; set; } = false;

    /// <summary>
    /// Gets or sets a value indicating whether isControlDown.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is control down]; otherwise, <c>false</c>.
    /// </value>
    [Schema("ctrl")]
    public BooleanValue IsControlDown { get; set; } = false;

    /// <summary>
    /// Gets or sets a value indicating whether isAltDown.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is alt down]; otherwise, <c>false</c>.
    /// </value>
    [Schema("alt")]
    public BooleanValue IsAltDown { get; set; } = false;

    /// <summary>
    /// Gets or sets the start marker identifier.
    /// </summary>
    /// <value>The start marker identifier.</value>
    
    [Schema("startId")]
    public Int32Value StartMarkerId { get; set; } = 0;

    /// <summary>
    /// Gets or sets the end marker identifier.
    /// </summary>
    /// <value>The end marker identifier.</value>
    
    [Schema("endId")]
    public Int32Value EndMarkerId { get; set; } = 0;

    /// <summary>
    /// Gets or sets the event time.
    /// </summary>
    /// <value>The event time.</value>
    
    [Schema("eventDT")]
    public DateTimeValue EventTime { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    /// <value>The index.</value>
    
    [Schema("idx")]
    public Int32Value Index { get; set; } = 0;
}
