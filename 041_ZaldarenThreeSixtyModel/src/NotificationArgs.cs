/*
 * Immutable notification parameters; Url is optional and defaults to null.
 */
namespace Zaldaren.ThreeSixty.Model;

public readonly record struct NotificationArgs(
    string Title, 
    string Text, 
    bool OverrideNotificationPreferences, 
    RemotedToolTipIcon ToolTipIcon, 
    string Url = null);
