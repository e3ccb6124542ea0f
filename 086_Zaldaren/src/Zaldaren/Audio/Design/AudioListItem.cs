using System;
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Zaldaren.Audio.Design
{
    /// <summary>
    /// This is purely the data for an audio item that gets displayed in a list or in the audio editor
    /// </summary>
    public sealed class AudioListItem : DisposableBase, ICloneable
    {
        /// <summary>
        /// Null until first read of DefaultDuration or until set; the getter then caches the
        /// delegate's result so it runs at most once.
        /// </summary>
        private TimeSpan? defaultDuration;
        /// <summary>
        /// Null when built from the single-path constructor, so reading DefaultDuration on such an
        /// item before setting it throws.
        /// </summary>
        private readonly GetDuration getDuration;
        private string filename;
        private string savedOriginalFileName;
        private AudioFileInfo fileinfo;
        private readonly string thumbnailpath;
        private Image thumbnail;
        private List<KeyValuePair<string, float>> clickMarkers;

        /// <summary>
        /// Uses the path for title, current and original file; because FileName is set here,
        /// AudioChanged is reset to false afterwards.
        /// </summary>
        public AudioListItem(string filePath)
        {
            Index = 0;
            Title = filePath;
            FileName = filePath;
            OriginalFileName = filePath;
            AudioChanged = false;
        }

        /// <summary>
        /// Creates an item whose default duration is the fixed value supplied
        /// </summary>
        /// <param name="index">the index of the item</param>
        /// <param name="title">the display name of the item</param>
        /// <param name="filePath">the file location of the audio</param>
        /// <param name="defaultDuration">the duration used as the default duration of the item</param>
        public AudioListItem(int index, string title, string filePath, string outputMp3FilePath, string originalFilePath, string thumbnailPath, string pcmWaveFilePath, TimeSpan defaultDuration)
            : this(index, title, filePath, outputMp3FilePath, originalFilePath, thumbnailPath, pcmWaveFilePath, () => defaultDuration)
        {
        }

        /// <summary>
        /// Creates an item whose default duration is supplied on demand by the given delegate
        /// </summary>
        /// <param name="index">the index of the item</param>
        /// <param name="title">the display name of the item</param>
        /// <param name="filePath">the file location of the audio</param>
        /// <param name="getDuration">called once to obtain the default duration of the item</param>
        public AudioListItem(int index, string title, string filePath, string outputMp3FilePath, string originalFilePath, string thumbnailPath, string pcmWaveFilePath, GetDuration getDuration)
        {
            Index = index;
            Title = title;
            Mp3FilePath = outputMp3FilePath;
            OriginalFileName = originalFilePath;
            thumbnailpath = thumbnailPath;
            PcmWaveFileName = pcmWaveFilePath;
            this.getDuration = getDuration;

            // Set after the other fields because the FileName setter marks the audio as changed;
            // AudioChanged is cleared on the next line.
            FileName = filePath;
            AudioChanged = false;
        }

        protected override void DisposeManagedResources()
        {
            // Safe to call twice: the thumbnail is nulled after disposal, and a later ThumbNail
            // read reloads it from disk.
            if (thumbnail == null) return;
            thumbnail.Dispose();
            thumbnail = null;
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        public int Id { get; set; }

        /// <summary>
        /// This is just how long the stream for the enclosed file is
        /// </summary>
        public TimeSpan Duration { get; set; }

        public int Index { get; private set; }

        public string Title { get; set; }

        ///<summary>
        /// Returns the default duration, obtaining it from the supplied delegate the first time it is requested
        ///</summary>
        public TimeSpan DefaultDuration
        {
            get
            {
                // Only a missing value triggers the delegate, so an explicitly set value is never
                // overwritten by it.
                if (!defaultDuration.HasValue)
                    defaultDuration = getDuration();

                return defaultDuration.Value;
            }
            set
            {
                defaultDuration = value;
            }
        }

        public string DisplayFileName
        {
            get
            {
                // Empty string whenever the current file is absent on disk, whatever the original
                // name is.
                if (File.Exists(filename))
                {
                    if (String.IsNullOrEmpty(OriginalFileName))
                    {
                        return (string)Zaldaren.Audio.Properties.Resources.ExistingNarration;
                    }
                    else if (OriginalFileName != FileName)
                    {
                        return String.Format(Zaldaren.Audio.Properties.Resources.ImportedPreviouslyX, OriginalFileName);
                    }
                    return OriginalFileName;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// The file location of the audio. Setting it marks the audio as changed.
        /// </summary>
        public string FileName
        {
            get { return filename; }
            set
            {
                filename = value;
                // Forces FileInfo to be rebuilt from the new path on next access instead of
                // describing the old file.
                fileinfo = null; // nullify this now that the filename changed
                AudioChanged = true;
            }
        }

        public bool AudioChanged { get; set; }

        /// <summary>
        /// Resets the FileName of the AudioListItem to the Saved OriginalFileName
        /// </summary>
        public void Reset()
        {
            // Writes the field directly so that, unlike the setter, AudioChanged ends up false;
            // before any SaveInfo call this restores null.
            filename = savedOriginalFileName;
            OriginalFileName = savedOriginalFileName;
            fileinfo = null;
            AudioChanged = false;
        }

        /// <summary>
        /// Snapshot taken here is what Reset later returns to; call it after each successful save.
        /// </summary>
        public void SaveInfo()
        {
            savedOriginalFileName = OriginalFileName;
        }

        /// <summary>
        /// This is the original file that was selected at the time of import.
        /// It is used for storage and retrieval of where the file came from.
        /// </summary>
        public string OriginalFileName { get; set; }

        public string Mp3FilePath { get; set; }

        /// <summary>
        /// Built lazily from the current FileName and reused until FileName, Reset or Clear drops
        /// it.
        /// </summary>
        public AudioFileInfo FileInfo => fileinfo ?? (fileinfo = new AudioFileInfo(FileName));

        public string ThumbNailPath => thumbnailpath;

        public Image ThumbNail
        {
            get
            {
                if (thumbnail != null) return thumbnail;

                // Returns null without caching, so a thumbnail file that appears later is still
                // picked up.
                if (string.IsNullOrEmpty(thumbnailpath) || !File.Exists(thumbnailpath))
                    return null;
                if (File.Exists(thumbnailpath))
                {
                    // The bitmap is read from a stream that is then closed rather than from the
                    // path, so the file is not held open by the image.
                    using (var fs = File.OpenRead(thumbnailpath))
                    {
                        using (var img = new Bitmap(fs)) thumbnail = new Bitmap(img);
                    }
                }
                return thumbnail;
            }
        }

        public string PcmWaveFileName { get; set; }

        public List<KeyValuePair<string, float>> ClickMarkers => clickMarkers ?? (clickMarkers = new List<KeyValuePair<string, float>>());

        public void AddClickMarker(string name, float eventTime)
        {
            // Input is in milliseconds and stored in seconds: 2500 becomes 2.5.
            var eventTimeInSeconds = eventTime / 1000f;
            var kv = new KeyValuePair<string, float>(name, eventTimeInSeconds);
            ClickMarkers.Add(kv);
        }

        public void Clear()
        {
            // Cleared items keep a five second duration rather than zero.
            Duration = TimeSpan.FromSeconds(5);
            FileName = String.Empty;
            Mp3FilePath = String.Empty;
            PcmWaveFileName = String.Empty;
            OriginalFileName = String.Empty;
            fileinfo = null;
            AudioChanged = true;
        }

        object ICloneable.Clone()
        {
            // Cloned through ObjectCloner with no copy options (this version has no public-properties option);
            // see ObjectCloner for what a type without a copy constructor keeps.
            return ObjectCloner.Clone(this, null, CopyOptions.None);
        }
    }
}
