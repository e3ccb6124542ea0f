/*
 * Delegate type that takes a native pointer and an integer count and returns nothing.
 */
using System;

namespace Zaldaren.Audio.Design;

public delegate void AudioSaveBufferCallBack(IntPtr data, int count);
