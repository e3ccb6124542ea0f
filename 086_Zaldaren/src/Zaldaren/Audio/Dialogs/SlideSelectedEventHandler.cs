/*
 * Delegate type that receives one AudioSlideSelectedEventArgs per event.
 */
namespace Zaldaren.Audio.Dialogs;

public delegate void SlideSelectedEventHandler(AudioSlideSelectedEventArgs e);
