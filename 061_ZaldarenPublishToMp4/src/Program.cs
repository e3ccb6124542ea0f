using Zaldaren.Design.Publish.MP4;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Autofac;
using Serilog;
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.PublishToMp4;

internal class Program
{
    private const int FramesPerSecond = 30;

    /// <summary>
    /// Records the published project at InputAddress to the MP4 file at OutputPath; the exit code
    /// is the Mp4CaptureProcessReturnCode, Error for bad arguments or any failure.
    /// </summary>
    [STAThread]
    private static int Main(string[] args)
    {
        ILogsDirectory logsDirectory = new LogsDirectory();
        using var applicationLog = new ApplicationLog("PublishToMp4", logsDirectory);
        try
        {
            var arguments = new Mp4CaptureProcessArguments(args);
            ValidateArugments(arguments);

            using var container = new ContainerFactory(logsDirectory).Create();
            var parentProcessMonitor = arguments.ParentProcessPid is int parentProcessPid
                ? container.Resolve<ParentProcessMonitor>(new TypedParameter(typeof(int), parentProcessPid))
                : null;
            using var recorder = new ChromiumMp4Recorder(Log.Logger, CreateOutputStream(Log.Logger, arguments), container.Resolve<IErrorReporter>(),
                new ConsoleProgressReporter(), parentProcessMonitor, new Uri(arguments.InputAddress), arguments.FrameWidth, arguments.FrameHeight, FramesPerSecond);
            return (int)recorder.RecordToMp4().GetAwaiter().GetResult();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "MP4 capture failed");
            return (int)Mp4CaptureProcessReturnCode.Error;
        }
    }

    /// <summary>
    /// The encoder's input for the arguments' frame size and quality. Each frame is translated
    /// into one buffer holding its Y, Cb and Cr planes one after another (4:2:0, so each chroma
    /// plane is a quarter of the luma plane); the buffer stays pinned, and the plane pointers
    /// allocated, for the life of the process.
    /// </summary>
    internal static unsafe FfMpegBitmapOutputStream CreateOutputStream(ILogger logger, Mp4CaptureProcessArguments arguments)
    {
        var lumaSize = arguments.FrameWidth * arguments.FrameHeight;
        var chromaSize = arguments.FrameWidth / 2 * (arguments.FrameHeight / 2);
        var translatedFrameBuffer = new byte[lumaSize + 2 * chromaSize];
        var planes = (byte*)GCHandle.Alloc(translatedFrameBuffer, GCHandleType.Pinned).AddrOfPinnedObject();
        var pDst = (byte**)Marshal.AllocHGlobal(3 * sizeof(byte*));
        pDst[0] = planes;
        pDst[1] = planes + lumaSize;
        pDst[2] = planes + lumaSize + chromaSize;
        return new FfMpegBitmapOutputStream(logger, FramesPerSecond, arguments.VideoQuality, arguments.FrameWidth, arguments.FrameHeight,
            arguments.OutputPath, translatedFrameBuffer, pDst);
    }

    /// <summary>
    /// Rejects missing addresses or paths and non-positive sizes; a negative quality is invalid,
    /// while any value above 2 is accepted.
    /// </summary>
    private static void ValidateArugments(Mp4CaptureProcessArguments arguments)
    {
        if (string.IsNullOrEmpty(arguments.InputAddress)
            || string.IsNullOrEmpty(arguments.OutputPath)
            || arguments.FrameHeight <= 0
            || arguments.FrameWidth <= 0
            || arguments.VideoQuality < 0)
        {
            throw new InvalidOperationException();
        }
    }
}
