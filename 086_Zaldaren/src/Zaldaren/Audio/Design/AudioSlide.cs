using System.Drawing;
using Zaldaren.Runtime.Serialization;
using System;
using System.IO;

namespace Zaldaren.Audio.Design;

/// <summary>
///     Summary description for AudioSlide.
/// </summary>
[Serializable]
public sealed class AudioSlide : IDisposable, IAudioSlide, ICloneable
{
    /// <summary>
    ///     Creates a slide starting at the given sample.
    /// </summary>
    /// <param name="startSample">The start sample.</param>
    public AudioSlide(long startSample = -1)
    {
        // possible settings for the user...
        // 1 no samples       => silence
        // 2 with samples     => fixed audio
        // 3 with filename    => edit-able audio
        HasAudio = false;

        // Set default sample rate.
        Hz = 1;

        // Strings start empty rather than null, so code that reads them does not need null checks.
        FileName = string.Empty;
        ThumbnailPath = string.Empty;
        Title = string.Empty;
        ToClearAudio = false;
        // The default of -1 marks a slide that has no start position yet.
        StartSample = startSample;
    }

    /// <summary>
    /// The audio file path to show/edit
    /// </summary>
    /// <example>C:\temp\123-456.wav</example>
    public string OriginalAudioFilePath { get; set; }

    /// <summary>
    /// The encoded MP3 file path as the result of editing
    /// </summary>
    /// <example>C:\temp\123-456.wav</example>
    public string OutputMp3FilePath { get; set; }

    /// <summary>
    ///     Indicates if this slide has audio
    /// </summary>
    public bool HasAudio { get; set; }

    /// <summary>
    ///     Indicates if the audio of this slide should be cleared
    /// </summary>
    public bool ToClearAudio { get; set; }

    /// <summary>
    ///     Gets or sets the index of the __slide.
    /// </summary>
    /// <value>The index of the __slide.</value>
    public int Index { get; set; }

    /// <summary>
    ///     Gets or sets the title of the __slide.
    /// </summary>
    /// <value>The title of the __slide.</value>
    public string Title { get; set; }

    /// <summary>
    ///     Gets or sets the thumbnail path.
    /// </summary>
    /// <value>The szThumbnail path.</value>
    public string ThumbnailPath { get; set; }

    /// <summary>
    ///     Gets or sets the thumbnail, loading it from the thumbnail path on first use.
    /// </summary>
    public Image ThumbNail
    {
        get
        {
            // Loaded once, and only if the file exists; a missing or empty path leaves the
            // thumbnail null and it is tried again on the next read.
            if (thumbnail == null && File.Exists(ThumbnailPath))
                using (FileStream fs = File.OpenRead(ThumbnailPath))
                using (Bitmap loaded = new Bitmap(fs))
                {
                    // The bitmap read from the stream is copied, so the kept bitmap handed to
                    // callers does not depend on the stream the using block then closes.
                    thumbnail = new Bitmap(loaded);
                }
            return thumbnail;
        }
        set
        {
            thumbnail = value;
        }
    }

    /// <summary>
    ///     Gets or sets the start sample of the __slide.
    /// </summary>
    /// <value>The start sample.</value>
    public long StartSample { get; set; }

    /// <summary>
    ///     Gets or sets the number of samples in this slide
    /// </summary>
    /// <value>The number of samples.</value>
    /// <remarks>
    ///     *Note*: This should always correspond to the data in the audio file.
    /// </remarks>
    public long SamplesCount { get; set; }

    /// <summary>
    ///     Gets or sets the name of the file.
    /// </summary>
    /// <value>The name of the file.</value>
    public string FileName { get; set; }

    /// <summary>
    ///     Gets or sets the duration.
    /// </summary>
    /// <value>The duration.</value>
    public float Duration { get; set; }

    /// <summary>
    ///     This is a read-only property that returns the current
    ///     duration in seconds, calculated from the samples count and the sample rate.
    /// </summary>
    /// <value>The cur duration.</value>
    public float CurrentDuration => SamplesCount / (float)Hz;

    /// <summary>
    ///     <para>
    ///         Gets or sets the number of samples in this slide when the object
    ///         is loaded.
    ///     </para>
    ///     <para>
    ///         This value is used to determine if the sample count has
    ///         biocmae changed.
    ///     </para>
    /// </summary>
    /// <value>The number of original samples.</value>
    public long OriginalSamplesCount { get; set; }

    /// <summary>
    ///     Gets or sets the sample rate.
    /// </summary>
    /// <value>The hz.</value>
    public int Hz { get; set; }

    /// <summary>
    ///     Gets or sets the original duration.
    /// </summary>
    public float OriginalDuration { get; set; }

    /// <summary>
    ///     When this is changed, it means that this slide needs to be saved.
    /// </summary>
    /// <value><c>true</c> if changed; otherwise, <c>false</c>.</value>
    public bool Changed { get; set; }


    #region IDisposable membes

    /// <summary>
    /// Owned by this slide and disposed with it, so a caller must not dispose an image it gets back
    /// from ThumbNail.
    /// </summary>
    private Image thumbnail;

    public void Dispose()
    {
        // Do not change this code. Put clean-up code in Dispose(bool disposing) below.
        Dispose(true);
        // Once Dispose has run there is nothing left for the finalizer to do, so it is skipped.
        GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
    // If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. Only unmanaged resources can be disposed.
    private bool disposed;

    /// <summary>
    /// The disposed flag is set even when disposing is false, so after the finalizer has run a
    /// later Dispose call does nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        // Check to see if Dispose has already been called.
        if (!disposed)
            // If disposing equals true, dispose all managed and unmanaged resources.
            if (disposing)
                // Dispose managed resources.
                if (thumbnail != null)
                {
                    thumbnail.Dispose();
                    // Clearing the field means the next read of ThumbNail loads the image again
                    // from the path.
                    thumbnail = null;
                }

        // Note disposing has been done.
        disposed = true;
    }

    /// <summary>
    /// The finalizer never touches the thumbnail, because the Bitmap may already have been
    /// finalized.
    /// </summary>
    ~AudioSlide()
    {
        // Do not re-create Dispose clean-up code here.
        // Calling Dispose(false) is optimal in terms of
        // readability and maintainability.
        Dispose(false);
    }

    #endregion

    #region Implementation of IAudioSlide

    int IAudioSlide.Index => Index;

    string IAudioSlide.Title => Title;

    private string filename = string.Empty;
    /// <summary>
    /// This is a separate field from the public FileName, so a value set through the interface is
    /// not seen by FileName or by RemoveAudio.
    /// </summary>
    string IAudioSlide.FileName { get => filename; set => filename = value; }

    Image IAudioSlide.ThumbNail => ThumbNail;

    /// <summary>
    /// An empty or null public FileName means the slide's audio is to be removed.
    /// </summary>
    bool IAudioSlide.RemoveAudio => string.IsNullOrEmpty(FileName);

    string IAudioSlide.OriginalFilename => FileName;

    #endregion

    #region ICloneable

    object ICloneable.Clone()
    {
        // A shallow copy shares the cached thumbnail with the original, so disposing either one
        // leaves the other holding a disposed image.
        var clone = ObjectCloner.Clone(this, CopyOptions.ShallowCopy);

        return clone;
    }

    #endregion
}
