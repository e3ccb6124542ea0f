/*
 * Delegate type that takes a native pointer and an integer count and returns a boolean.
 */
using System;

namespace Zaldaren.Audio.Design;

public delegate bool AudioFillBufferCallBack(IntPtr data, int count);
