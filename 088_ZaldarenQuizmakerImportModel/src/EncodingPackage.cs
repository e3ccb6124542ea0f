/*
 * Captures a video encoding job by reflection: the encoder's own settings are written to an XML
 * file, and the package's file paths, overlay geometry, trim range, crop window and picture
 * adjustments are copied into plain values. The constructor's file write needs tempFolder to be a
 * writable directory that already exists. The nested time-slice and cropping-window objects are
 * flattened into start/end values and corner points.
 */
using System.Drawing;
using System;
using System.IO;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class EncodingPackage : ImportBase
{
    public EncodingPackage(object encodingPackage, string tempFolder)
	{
        // The encoder object is not kept. Its state survives only in the XML file written below.
        object? encoder = GetProperty<object>(encodingPackage, "Encoder");

        // A fresh GUID names the file, so several packages saved into the same temp folder never
        // overwrite each other's encoder XML.
        this.EncoderXml = Path.Combine(tempFolder, Guid.NewGuid() + ".xml");
        // The encoder's runtime type is searched for a public static SaveToXml. The encoder itself
        // is passed as the first argument and the target path as the second.
        InvokeStaticMethod(encoder, "SaveToXml", new object[] { encoder, this.EncoderXml });

        this.EncodingSetting = GetProperty<string>(encodingPackage, "EncodingSetting");
        this.InputFileLocation = GetProperty<string>(encodingPackage, "InputFileLocation");
        this.OutputFileLocation = GetProperty<string>(encodingPackage, "OutputFileLocation");
        this.OverlayFileLocation = GetProperty<string>(encodingPackage, "OverlayFileLocation");
        this.OverlayLocation = GetProperty<Point>(encodingPackage, "OverlayLocation");
        this.OverlayOriginalLocation = GetProperty<Point>(encodingPackage, "OverlayOriginalLocation");
        this.OverlaySize = GetProperty<Size>(encodingPackage, "OverlaySize");
        this.OverlayOriginalSize = GetProperty<Size>(encodingPackage, "OverlayOriginalSize");
        this.OverlayMinimumSize = GetProperty<Size>(encodingPackage, "OverlayMinimumSize");
        this.OverlayAlpha = GetProperty<float>(encodingPackage, "OverlayAlpha");
        this.TrimEnabled = GetProperty<bool>(encodingPackage, "TrimEnabled");

        // TimeSlice must be non-null, because its Start and End are read directly.
        object? timeSlice = GetProperty<object>(encodingPackage, "TimeSlice");
        this.TimeSliceStart = GetProperty<int>(timeSlice, "Start");
        this.TimeSliceEnd = GetProperty<int>(timeSlice, "End");
        this.CropEnabled = GetProperty<bool>(encodingPackage, "CropEnabled");

        // The crop window is stored as two corner points, which describe the rectangle even when
        // CropEnabled is false.
        object? croppingWindow = GetProperty<object>(encodingPackage, "CroppingWindow");
        this.CroppingWindowUpperLeft = GetProperty<Point>(croppingWindow, "UpperLeft");
        this.CroppingWindowLowerRight = GetProperty<Point>(croppingWindow, "LowerRight");

        this.Brightness = GetProperty<int>(encodingPackage, "Brightness");
        this.Contrast = GetProperty<int>(encodingPackage, "Contrast");
        this.Volume = GetProperty<int>(encodingPackage, "Volume");
        this.SourceVideoWidth = GetProperty<int>(encodingPackage, "SourceVideoWidth");
        this.SourceVideoHeight = GetProperty<int>(encodingPackage, "SourceVideoHeight");
        this.SourceVideoDuration = GetProperty<int>(encodingPackage, "SourceVideoDuration");
        this.HiddenTrimMilliseconds = GetProperty<int>(encodingPackage, "HiddenTrimMilliseconds");
    }

    /// <summary>
    /// This holds the path of the XML file written during construction, not its contents.
    /// </summary>
    public string EncoderXml { get; private set; }
    public string EncodingSetting { get; private set; }
    public string InputFileLocation { get; private set; }
    public string OutputFileLocation { get; private set; }
    public string OverlayFileLocation { get; private set; }
    public Point OverlayLocation { get; private set; }
    public Point OverlayOriginalLocation { get; private set; }
    public Size OverlaySize { get; private set; }
    public Size OverlayOriginalSize { get; private set; }
    public Size OverlayMinimumSize { get; private set; }
    public float OverlayAlpha { get; private set; }
    public bool TrimEnabled { get; private set; }
    public int TimeSliceStart { get; private set; }
    public int TimeSliceEnd { get; private set; }
    public bool CropEnabled { get; private set; }
    public Point CroppingWindowUpperLeft { get; private set; }
    public Point CroppingWindowLowerRight { get; private set; }
    public int Brightness { get; private set; }
    public int Contrast { get; private set; }
    public int Volume { get; private set; }
    public int SourceVideoWidth { get; private set; }
    public int SourceVideoHeight { get; private set; }
    public int SourceVideoDuration { get; private set; }
    public int HiddenTrimMilliseconds { get; private set; }
}
