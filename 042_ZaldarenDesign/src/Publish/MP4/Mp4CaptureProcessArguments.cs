/*
 * Holds the settings passed to the capture executable. The parameterless constructor is used when
 * building arguments inside this assembly, and the other hands a command line to the base class.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.MP4;

public sealed class Mp4CaptureProcessArguments : CommandLineArguments
{
    internal Mp4CaptureProcessArguments()
    {
    }

    public Mp4CaptureProcessArguments(IEnumerable<string> commandLineArguments) : base(commandLineArguments)
    {
    }

    public string InputAddress { get; set; }

    public string OutputPath { get; set; }

    public int FrameWidth { get; set; }

    public int FrameHeight { get; set; }

    public int VideoQuality { get; set; }

    public int? ParentProcessPid { get; set; }
}
