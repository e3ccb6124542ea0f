using System;
using System.IO;

namespace Zaldaren.Video.Encoder.FFMpeg;

/// <summary>
/// Where the FFmpeg tools are: ffmpeg and ffprobe in EncoderExeDirectory, by default the program's
/// own folder. Set EncoderExeDirectory to use the tools installed elsewhere (e.g. /usr/bin).
/// </summary>
public static class FfmpegPaths
{
    public static string EncoderExeDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

    public static string EncoderPathDefault => Path.Combine(EncoderExeDirectory, ExecutableName("ffmpeg"));

    public static string ProbePathDefault => Path.Combine(EncoderExeDirectory, ExecutableName("ffprobe"));

    // Windows executables carry .exe; elsewhere the tools have no extension.
    private static string ExecutableName(string name)
        => Environment.OSVersion.Platform == PlatformID.Win32NT ? name + ".exe" : name;
}
