using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Player.Accessibility
{
    /// <summary>
    /// bwIAccessibilityData.
    /// </summary>
    public interface bwIAccessibilityData
    {
        /// <summary>
        /// Alternative text for the object.
        /// </summary>
        string AltText { get; set; }
    }

    /// <summary>
    /// Object has default action.
    /// </summary>
    public interface bwIDefaultAction : bwIAccessibility
    {
        /// <summary>
        /// The name of the default action. Events is read-only.
        /// </summary>
        string DefaultAction { get; set; }
        List<Events.bwEvent> Events { get; }
    }
}
