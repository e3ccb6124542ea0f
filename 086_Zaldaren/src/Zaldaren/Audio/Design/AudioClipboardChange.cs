/*
 * Delegate type that passes one boolean telling whether the clipboard holds data.
 */
namespace Zaldaren.Audio.Design;

public delegate void AudioClipboardChange(bool hasdata);
