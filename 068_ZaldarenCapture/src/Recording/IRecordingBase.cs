using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Runtime.Serialization;
using System;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// A serializable, cloneable and disposable recording. Clones and deserialized copies must restore
/// the same state, and users must dispose it.
/// </summary>
public interface IRecordingBase : ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable
{
    string Name { get; set; }
    int StartFrame { get; }
    int EndFrame { get; }
    int MovieFramesPerSecond { get; }
    IInputEvents InputEvents { get; }
    string FbrFilename { get; }
    Size RecordingSize { get; }
    int MovieWidth { get; }
    int MovieHeight { get; }
    IBackgroundColorLookup BackgroundColorLookup { get; }
    BitmapWrapper Thumbnail { get; }

    /// <summary>
    /// Converts a frame index to a time value, which depends on MovieFramesPerSecond.
    /// </summary>
    int FrameAsTime(int frame);
    /// <summary>
    /// Converts a point from screen to the recording region.
    /// </summary>
    /// <param name="point">The point to convert.</param>
    /// <param name="recordingRect">The recording rectangle.</param>
    /// <returns>The point in client coordinates.</returns>
    Point RecordingRegionToScreen(Point point, Rectangle recordingRect);
    /// <summary>
    /// Converts a point from client to screen coordinates.
    /// </summary>
    /// <param name="p">The point to convert.</param>
    /// <param name="recordingRect">The screen rectangle to use.</param>
    /// <returns>The point in client coordinates.</returns>
    Point ScreenToRecordingRegion(Point p, Rectangle recordingRect);
    /// <summary>
    /// Scales a point between slide size and recording size.
    /// </summary>
    Point ClientPointToScreenLocation(Size slidesize, Size recordingsize, Point point);

    /// <summary>
    /// Scales a rectangle relative to the size of the recording and the size of the
    /// capture area.
    /// </summary>
    /// <param name="slidesize">The parent size of the control that is being converted.</param>
    /// <param name="recordingRectangle">The recording rectangle.</param>
    /// <param name="controlLocation">The control's location being converted.</param>
    /// <returns>A rectangle scaled relative to the recording and the capture parent.</returns>
    Rectangle ControlLocationToScreenLocation(Size slidesize, Rectangle recordingRectangle, Rectangle controlLocation);

    /// <summary>
    /// Interpolates the client coordinates relative to the given control size and the recording
    /// window size.
    /// </summary>
    /// <param name="slidesize">The size of the control parent.</param>
    /// <param name="recordingRectangle">The rectangle of the recording window.</param>
    /// <param name="point">The point to interpolate, relative to the control parent.</param>
    /// <returns>The scaled point.</returns>
    Point PointToScreenLocation(Size slidesize, Rectangle recordingRectangle, Point point);
    /// <summary>
    /// The bool result reports whether loading succeeded. SaveToAsset returns nothing.
    /// </summary>
    bool LoadFromAsset();
    void SaveToAsset();
}
