/*
 * Event data that carries a single file name fixed at construction.
 */
using System;
namespace Zaldaren.Audio.Design;

public sealed class AudioEventArgs(string filename) : EventArgs
{
    public string Filename { get; } = filename;
}
