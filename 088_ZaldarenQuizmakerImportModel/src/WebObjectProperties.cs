/*
 * Captures a web object's address, display, browser and load settings and its thumbnail. The
 * settings are read by name from the source object, and the thumbnail is stored as bytes.
 */
using System;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// Properties for web objects
/// </summary>
[Serializable()]
public sealed class WebObjectProperties : ImportBase
{
    /// <summary>
    /// Only these bytes are kept. The Bitmap read in the constructor is converted immediately and
    /// not retained.
    /// </summary>
    private readonly byte[] thumbbytes;

    public string Url { get; private set; }
    public int VideoDisplayMode { get; private set; }
    public int BrowserControls { get; private set; }
    public int BrowserWindowSize { get; private set; }
    public Size BrowserSize { get; private set; }
    public int LoadMode { get; private set; }
    public int ThumbnailType { get; private set; }

    /// <summary>
    /// Each access converts the stored bytes again through ByteArrayToImage instead of returning a
    /// cached image.
    /// </summary>
    public Bitmap Thumbnail => QuizmakerImportHelper.ByteArrayToImage(thumbbytes);

    public WebObjectProperties(object webObject)
    {
        Url = GetProperty<string>(webObject, "Url");
        VideoDisplayMode = GetProperty<int>(webObject, "VideoDisplayMode");
        BrowserControls = GetProperty<int>(webObject, "BrowserControls");
        BrowserWindowSize = GetProperty<int>(webObject, "BrowserWindowSize");
        BrowserSize = GetProperty<Size>(webObject, "BrowserSize");
        LoadMode = GetProperty<int>(webObject, "LoadMode");
        ThumbnailType = GetProperty<int>(webObject, "ThumbnailType");

        Bitmap thumbImg = GetProperty<Bitmap>(webObject, "Thumbnail");
        thumbbytes = QuizmakerImportHelper.ImageToByteArray(thumbImg);
    }
}
