/*
 * Serializable summary of a slide's name, identifiers and note, plus an optional thumbnail image.
 * The internal constructor copies these from a live slide, choosing the language-specific name and
 * note in multi-language projects. GetThumbnail then fills in the image, reusing an older
 * summary's thumbnail when the version matches. For XML, the image travels as a Base64 attribute
 * through ThumbnailData. The summary owns its image container and disposes it on every replacement
 * and on disposal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.Translation;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design;

[Serializable]
[XmlRoot("slide")]
public sealed class SlideSummary : DisposableBase
{
    private readonly ISlide slide;
    private IImageContainer imageContainer;

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("g")]
    public Guid Guid { get; set; }

    [XmlAttribute("verG")]
    public Guid VersionGuid { get; set; }

    [XmlAttribute("note")]
    public string Note { get; set; }

    public Image Thumbnail => imageContainer?.Image;

    [XmlAttribute("thumbnail")]
    public string ThumbnailData
    {
        get
        {
            // Converts the image to bytes with its TypeDescriptor converter, then Base64-encodes
            // them. It returns null when there is no thumbnail, so XmlSerializer omits the
            // attribute.
            if (Thumbnail != null)
                return Convert.ToBase64String((byte[])TypeDescriptor.GetConverter(Thumbnail.GetType()).ConvertTo(Thumbnail, typeof(byte[])));
            return null;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                var bytes = Convert.FromBase64String(value);
                imageContainer?.Dispose();
                imageContainer = new ImageContainer(new NativeMemoryStream(bytes, true));
            }
            else
            {
                imageContainer?.Dispose();
                imageContainer = null;
            }
        }
    }

    internal void GetThumbnail(SlideSummary oldSlide)
    {
        try
        {
            // Reuse happens only when the old summary has the same VersionGuid; otherwise a new
            // thumbnail is rendered from the slide. Either way the image is copied into a new
            // Bitmap, so the old summary can be disposed independently.
            if (oldSlide != null && oldSlide.VersionGuid == VersionGuid && oldSlide.Thumbnail != null)
            {
                imageContainer?.Dispose();
                imageContainer = new ImageContainer(new Bitmap(oldSlide.Thumbnail));
            }
            else
            {
                // The rendered thumbnail is disposed when this scope ends, which is why its image
                // is copied before that happens.
                using var thumb = slide.CreateThumbnail(230, PaintState.Thumbnail);
                imageContainer?.Dispose();
                imageContainer = new ImageContainer(new Bitmap(thumb.Image));
            }
        }
        catch (ExternalException error)
        {
            imageContainer?.Dispose();
            imageContainer = null;
            Loggers.Thumbnails.LogError(error, "Failed to generate summary thumbnail for slide {SlideGuid}", Guid);
        }
    }

    /// <summary>
    /// Parameterless constructor for XmlSerializer; slide stays null, so the image has to come from
    /// ThumbnailData or a matching old summary.
    /// </summary>
    private SlideSummary()
    {
    }

    internal SlideSummary(ISlide slide, ILanguage language)
    {
        this.slide = slide;

        var project = slide.Scene.Project;

        // A null language falls back to the project's primary language, here and for the note.
        Name = (project.IsMultiLanguageProject)
                   ? slide.GetNameForLanguage(language ?? project.Languages.PrimaryLanguage)
                   : slide.Name;

        Guid = slide.Guid;
        VersionGuid = slide.VersionGuid;
        Note = (project.IsMultiLanguageProject)
            ? slide.GetNoteForLanguage(language ?? project.Languages.PrimaryLanguage)
            : slide.Note;
    }

    protected override void DisposeManagedResources()
    {
        imageContainer?.Dispose();
    }

    protected override void DisposeUnmanagedResources()
    {
    }
}
