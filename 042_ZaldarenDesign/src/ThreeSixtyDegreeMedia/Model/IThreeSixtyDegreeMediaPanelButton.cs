using Zaldaren.Design.Localization.Properties;
using Zaldaren.Drawing;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Represents the button shown on the panel of a three-sixty-degree media marker.
/// </summary>
public interface IThreeSixtyDegreeMediaPanelButton : IShape
{
    /// <summary>Gets or sets the fill color of the button.</summary>
    ThemeColor BackgroundColor { get; set; }

    /// <summary>Gets or sets the border radius of the button corners.</summary>
    int BorderRadius { get; set; }

    /// <summary>Gets the identifier of the button.</summary>
    string ButtonId { get; }

    /// <summary>Notifies that the name of the button has changed.</summary>
    void NotifyNameChanged();

    /// <summary>Gets the localized alt text of the button.</summary>
    LocalizedString LocalizedAltText { get; }
}
