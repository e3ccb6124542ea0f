/*
 * Delegate type that receives one AudioFocusSlideEventArgs per event.
 */
namespace Zaldaren.Audio.Dialogs;

public delegate void FocusSlideEventArgsEventHandler(AudioFocusSlideEventArgs e);
