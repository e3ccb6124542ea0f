namespace Zaldaren.Design;

/// <summary>
/// This is the internal data used to paint based on drawing information passed in that must supercede the settings used
/// to initialized the gradient. Overlay effects for example may specify a different color for the stops properties. Or,
/// an animation over a horizontal character may need a static configuration that doesn't change all the time. This region
/// of data makes that possible. Because this type has inner properties only, it isn't IHistoryData either. The outer
/// object must track the history of this entire set of settings.
/// </summary>
public interface IGradientPrivateData
{
    #region properties
    /// <summary>
    /// Read-only here. The owning gradient tracks the history of this data as a whole.
    /// </summary>
    IGradientStops Stops { get; }
    #endregion
}
