/*
 * Parameterless delegate type for plain notifications.
 */
namespace Zaldaren.Audio.Design.Dialogs;

public delegate void AudioNotifyEvent();
