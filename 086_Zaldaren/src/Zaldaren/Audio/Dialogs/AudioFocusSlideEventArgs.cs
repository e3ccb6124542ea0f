using System;

namespace Zaldaren.Audio.Dialogs;

/// <summary>
/// The arguments of <see cref="FocusSlideEventArgsEventHandler"/>; nothing raises that event yet,
/// so it carries no members.
/// </summary>
public sealed class AudioFocusSlideEventArgs : EventArgs
{
}
