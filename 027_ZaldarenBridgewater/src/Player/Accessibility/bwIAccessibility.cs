using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Player.Accessibility
{
    /// <summary>
    /// Marks a stage object that carries accessibility settings; the capability interfaces below
    /// (bwIAccType, bwIDefaultAction) extend it.
    /// </summary>
    public interface bwIAccessibility
    {
    }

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
