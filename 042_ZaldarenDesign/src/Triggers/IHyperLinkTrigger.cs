using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Triggers;

/// <summary>Represents a hyperlink trigger.</summary>
public interface IHyperLinkTrigger : ITriggerBase
{
    /// <summary>Gets or sets the link text.</summary>
    string LinkText { get; set; }

    /// <summary>Gets or sets the identifier of the link.</summary>
    string LinkId { get; set; }

    /// <summary>
    /// Updates the hyperlink text.
    /// </summary>
    /// <param name="linkText">The link text value.</param>
    void UpdateLinkText(string linkText);
}
