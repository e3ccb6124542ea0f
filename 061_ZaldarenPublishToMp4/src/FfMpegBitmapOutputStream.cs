/*
 * Encodes bitmaps to an MP4 file by piping them into an ffmpeg process as a YUV4MPEG2 stream on
 * its standard input. The constructor starts the process, begins reading its stderr and writes the
 * stream header, so frames can be written at once. Each WriteFrame converts the 4-channel bitmap
 * to packed RGB in rgbBytes, then to planar YCbCr 4:2:0 in translatedFrameBuffer through pDst, and
 * sends a FRAME line followed by that buffer. Stop ends the input and waits for the encoder.
 * Encoder stderr is logged, and progress lines are raised as EncoderProgressReported.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Text;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Video.Encoder;
using Serilog;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Zaldaren.MemoryManagement.Platform;


#nullable enable

namespace Zaldaren.PublishToMp4;

internal class FfMpegBitmapOutputStream : IBitmapOutputStream, IDisposable
{
    private const int RgbFrameBytesPerPixel = 3;
    private readonly ILogger logger;
    private readonly Process encodingProcess;
    private readonly Stream encodingStream;
    private readonly BinaryWriter encodingWriter;
    private readonly int framesPerSecond;
    private readonly int videoQuality;
    private readonly int frameWidth;
    private readonly int frameHeight;
    private readonly int sourceFrameStride;
    private readonly int[] destinationFrameStrides;
    /// <summary>
    /// Output channel i takes source channel bgraToRgbOrder[i], so Blue, Green, Red, Alpha bytes
    /// become Red, Green, Blue, with alpha dropped.
    /// </summary>
    private readonly int[] bgraToRgbOrder = [2, 1, 0];
    /// <summary>
    /// Holds three plane pointers (Y, Cb, Cr) that the conversion writes through. They must point
    /// into translatedFrameBuffer, as CreateOutputStream arranges, because that buffer is what
    /// WriteFrame sends.
    /// </summary>
    private unsafe readonly byte** pDst;
    private readonly Rectangle frameBounds;
    private readonly IppiSize frameSize;
    private readonly MemoryAllocation? rgbBytes;
    private readonly byte[] translatedFrameBuffer;

    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<EncoderProgressReport>>? EncoderProgressReported;

    public string OutputPath { get; }

    [SuppressMessage("Starter.CodeQuality", "ARTST17: Direct use of internal State/OutPtr type", Justification = "Used as is.")]
    internal unsafe FfMpegBitmapOutputStream(
        ILogger logger,
        int framesPerSecond,
        int videoQuality,
        int frameWidth,
        int frameHeight,
        string outputPath,
        byte[] translatedFrameBuffer,
        byte** pDst)
    {
        this.logger = logger;
        this.framesPerSecond = framesPerSecond;
        this.videoQuality = videoQuality;
        this.frameWidth = frameWidth;
        this.frameHeight = frameHeight;
        this.translatedFrameBuffer = translatedFrameBuffer;
        this.pDst = pDst;
        OutputPath = outputPath;
        frameBounds = new Rectangle(0, 0, frameWidth, frameHeight);
        frameSize = new IppiSize(frameWidth, frameHeight);
        sourceFrameStride = frameWidth * RgbFrameBytesPerPixel;
        // Planar strides: luma is one byte per pixel and each chroma plane is half as wide, so a
        // width of 1280 gives RGB stride 3840 and planar strides 1280, 640 and 640.
        var destinationLumaStride = sourceFrameStride / RgbFrameBytesPerPixel;
        var destinationChromaStride = destinationLumaStride / 2;
        destinationFrameStrides = [destinationLumaStride, destinationChromaStride, destinationChromaStride];
        var rgbFrameSizeInBytes = sourceFrameStride * frameHeight;
        rgbBytes = new MemoryAllocation(rgbFrameSizeInBytes);
        encodingProcess = CreateEncodingProcess(outputPath);
        // The handler is attached before Start, and reading begins after it, because
        // BeginErrorReadLine needs a started process with redirected stderr.
        encodingProcess.ErrorDataReceived += EncodingProcessDataReceived;
        encodingProcess.Start();
        encodingProcess.BeginErrorReadLine();
        encodingStream = encodingProcess.StandardInput.BaseStream;
        encodingWriter = new BinaryWriter(encodingStream);
        WriteEncodingOutputHeader();
    }

    public void Dispose()
    {
        rgbBytes?.Dispose();
        encodingWriter?.Dispose();
        encodingStream?.Dispose();
        encodingProcess?.Dispose();
    }

    public unsafe void WriteFrame(Bitmap frame)
    {
        TranslateFrame(frame);
        // The frame header goes straight to encodingStream while the pixels go through
        // encodingWriter. Both reach the same stream, and Write(byte[]) adds no length prefix, so
        // the pipe carries only header lines and plane bytes.
        WriteEncodingOutputFrameHeader();
        // use translated frame buffer instead of loosing time copying the buffer
        encodingWriter.Write(translatedFrameBuffer);
    }

    public void Stop()
    {
        // Closing standard input ends the stream, which lets ffmpeg finish the file, and
        // WaitForExit blocks until it has, so Dispose belongs after Stop.
        encodingWriter?.Close();
        encodingStream?.Close();
        encodingProcess?.WaitForExit();
    }


    [SuppressMessage("Starter.CodeQuality", "ARTST17: Direct use of internal State/OutPtr type", Justification = "Used as is.")]
    private unsafe void TranslateFrame(Bitmap frame)
    {
        // The bitmap must cover frameWidth by frameHeight and hold 8-bit 4-channel pixels, since
        // the swap reads four bytes per pixel. The finally unlocks it even when a conversion
        // throws.
        var frameData = frame.LockBits(frameBounds, ImageLockMode.ReadOnly, frame.PixelFormat);
        try
        {
            IntelPerformancePrimitives.ippiSwapChannels_8u_C4C3R(frameData.Scan0, frameData.Stride, (nint)rgbBytes!, sourceFrameStride, frameSize, bgraToRgbOrder)
                .ThrowOnFailure();
            IntelPerformancePrimitives.ippiRGBToYCbCr420_8u_C3P3R((nint)rgbBytes!, sourceFrameStride, (nint)pDst, destinationFrameStrides, frameSize)
                .ThrowOnFailure();
        }
        finally
        {
            frame.UnlockBits(frameData);
        }
    }

    private Process CreateEncodingProcess(string outputPath)
    {
        var process = FFMpegProcess.GetFfmpegProcess();
        process.StartInfo.Arguments = CreateEncodingCommandLineArguments(outputPath);
        process.StartInfo.RedirectStandardInput = true;
        process.StartInfo.RedirectStandardError = true;
        return process;
    }

    private string CreateEncodingCommandLineArguments(string outputPath)
    {
        // x264 CRF falls as quality rises: 0 gives 30, 1 gives 26, 2 gives 21, and any other value
        // gives 18.
        var crfValue = videoQuality switch
        {
            0 => 30,
            1 => 26,
            2 => 21,
            _ => 18
        };
        // Quotes are removed so the path cannot end its quoted argument early.
        var safeOutputPath = outputPath.Replace("\"", string.Empty, StringComparison.Ordinal);
        return $"-f yuv4mpegpipe -y -i - " +
               $"-r {framesPerSecond} " +
               $"-preset medium -crf {crfValue} -s {frameWidth}x{frameHeight} -vcodec libx264 \"" +
               $"{safeOutputPath}\"";
    }

    private void EncodingProcessDataReceived(object sender, DataReceivedEventArgs args)
    {
        // Null data marks the end of the stderr stream. This handler runs on the process reader's
        // thread, so progress subscribers are called there too.
        if (args.Data == null)
        {
            return;
        }
        logger.Verbose("FFMPeg: {ArgsData}", args.Data);
        if (!EncoderProgressReport.IsProgressReport(args.Data))
        {
            return;
        }
        var progressReport = EncoderProgressReport.FromString(args.Data);
        EncoderProgressReported?.Invoke(this, EventArgs.Create(progressReport));
    }

    private void WriteEncodingOutputHeader()
    {
        // F{fps}:1 is the frame rate, Ip means progressive, A0:0 is an unknown pixel aspect, and
        // C420mpeg2 is 4:2:0 chroma, matching the Y, Cb, Cr planes sent per frame.
        var stream = $"YUV4MPEG2 W{frameWidth} H{frameHeight} F{framesPerSecond}:1 Ip A0:0 C420mpeg2 XYSCSS=420MPEG2";
        logger.Information("Writing encoding output header: {OutputHeader}", stream);
        var header = Encoding.ASCII.GetBytes(stream);
        encodingStream.Write(header, 0, header.Length);
        encodingStream.WriteByte(0x0A); // write end of line marker
    }

    private void WriteEncodingOutputFrameHeader()
    {
        var frame = Encoding.ASCII.GetBytes("FRAME");
        encodingStream.Write(frame, 0, frame.Length);
        encodingStream.WriteByte(0x0A); // write end of line marker
    }
}
