/*
 * Delegate type that receives one AudioEditorKeyboardEvent value per call.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioEditorEditorKeyboardEventHandler(
    AudioEditorKeyboardEvent e);
