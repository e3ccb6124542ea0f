/*
 * Loads the .wav files in the shared Sounds folder into one static list the first time the class
 * is used, sorted by clip name, and exposes that list directly.
 */
using System.Collections.Generic;
using System.IO;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design;

public static class SoundClips
{
    private static readonly List<SoundClip> clips;

    public static string CommonPath => Path.Combine(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SharedProgramFiles, "Sounds");

    public static List<SoundClip> Clips => SoundClips.clips;

    private static void LoadSounds()
    {
        foreach (string file in Directory.GetFiles(SoundClips.CommonPath, "*.wav"))
            SoundClips.clips.Add(new SoundClip(file));
        SoundClips.clips.Sort();
    }

    static SoundClips()
    {
        // The list must exist before LoadSounds runs, because LoadSounds adds to it.
        SoundClips.clips = new List<SoundClip>();
        SoundClips.LoadSounds();
    }
}
