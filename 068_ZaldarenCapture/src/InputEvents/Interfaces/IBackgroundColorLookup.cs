using System.Drawing;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// The background colours seen behind the controls of a recording, by control location.
/// </summary>
public interface IBackgroundColorLookup
{
    /// <summary>
    /// The colour kept for the control at controlLocation; Color.Empty when none was kept.
    /// </summary>
    Color GetBackgroundColor(Rectangle controlLocation);
}
