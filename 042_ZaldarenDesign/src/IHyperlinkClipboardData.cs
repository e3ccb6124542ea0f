/*
 * Clipboard payload pairing hyperlink text with its trigger.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design;

public interface IHyperlinkClipboardData
{
    #region properties
    string Text { get; }

    ITriggerBase Trigger { get; }
    #endregion
}
