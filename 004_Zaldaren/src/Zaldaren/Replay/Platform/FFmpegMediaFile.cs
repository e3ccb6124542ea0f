/*
 * Media file read through an FFmpeg container, counted by references and guarded by a
 * critical-section object that it disposes along with itself. The first container it sees fixes
 * the lists of video and audio stream descriptions. Later containers for the same file are checked
 * against that snapshot, so stream indices keep their meaning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Replay.Model.Assets;
using Zaldaren.Replay.Model.Media;
using Size = System.Drawing.Size;

namespace Zaldaren.Replay.Platform
{
    internal class FFmpegMediaFile : ReferenceCounted, IMediaFile
    {
        private readonly IFileAsset _source;
        private readonly AutoCritSec _mediaFile;
        private IList<VideoStreamInfo> _videoStreams;
        private IList<AudioStreamInfo> _audioStreams;

        #region IMediaFile Members

        public virtual Guid SourceId
        {
            get 
            { 
                return Source.Guid;
            }
        }

        public virtual IFileAsset Source
        {
            get
            {
                return _source;
            }
        }

        public virtual bool IsStillFrame
        {
            get
            { 
                return false; 
            }
        }

        #endregion ;

        #region Private Methods

        /// <summary>
        /// On the first call it copies every stream description and returns true. After that it
        /// returns true only if the counts match and each description equals the one stored at the
        /// same index. For example, a snapshot of one video and two audio streams rejects a
        /// container that reports one video and one audio stream.
        /// </summary>
        private bool ValidateStreams(IDemux container)
        {
            if (_videoStreams == null)
            {
                _videoStreams = new List<VideoStreamInfo>();

                for (int i = 0; i < container.VideoCount; i++)
                {
                    _videoStreams.Add(container.GetVideoInfo(i));
                }

                _audioStreams = new List<AudioStreamInfo>();

                for (int i = 0; i < container.AudioCount; i++)
                {
                    _audioStreams.Add(container.GetAudioInfo(i));
                }

                return true;
            }

            // The counts are compared before the loops, which keeps the snapshot indexing in
            // range.
            if (_videoStreams.Count != container.VideoCount)
            {
                return false;
            }

            if (_audioStreams.Count != container.AudioCount)
            {
                return false;
            }

            for (int i = 0; i < _videoStreams.Count; i++)
            {
                if (!_videoStreams[i].Equals(container.GetVideoInfo(i)))
                {
                    return false;
                }
            }

            for (int i = 0; i < _audioStreams.Count; i++)
            {
                if (!_audioStreams[i].Equals(container.GetAudioInfo(i)))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region ReferenceCounted Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The base cleanup runs first, and the finally still disposes the critical section
                // if it throws.
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    _mediaFile.Dispose();
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }
}
