/*
 * Pairs a sound file path with a name taken from the file name, plays or stops it through the
 * winmm interop calls by path, and compares clips by name so they can be sorted.
 */
using System;

namespace Zaldaren.Design;

public sealed class SoundClip : IComparable
{
    private string name = string.Empty;
    private string filename = string.Empty;

    public string Name
    {
        get => this.name;
        set => this.name = value;
    }

    public string Filename
    {
        get => this.filename;
        set => this.filename = value;
    }

    public SoundClip(string fileName)
    {
        this.filename = fileName;
        // For example, Sounds\Chime.wav gives the name Chime, with folder and extension dropped.
        this.name = System.IO.Path.GetFileNameWithoutExtension(fileName);
    }

    public bool Play()
    {
        return Zaldaren.Runtime.InteropServices.winmm.PlaySound(this.filename);
    }

    public void Stop()
    {
        Zaldaren.Runtime.InteropServices.winmm.StopSound(this.filename);
    }

    public int CompareTo(object obj)
    {
        return this.name.CompareTo((obj as SoundClip).Name);
    }
}
