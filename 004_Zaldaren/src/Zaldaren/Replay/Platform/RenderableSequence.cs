#define CODE_ANALYSIS

namespace Zaldaren.Replay.Platform
{
    using System;
    using System.Collections.Generic;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Design.UI;
    using Zaldaren.Drawing;
    using Zaldaren.Model;
    using Zaldaren.Replay.Model;
    using Zaldaren.Replay.Model.Collections;
    using Zaldaren.Replay.Model.Drawing;

    internal partial class RenderableSequence : CompoundRenderable
    {
#if CODE_ANALYSIS
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "False positive")]
        private static int FIR = 2;
#endif

        private bool isChildOfSequence;

        private readonly List<IRenderable> _video;

        private int _videoIndex;
        private int _audioIndex;

        private readonly List<LoadScope<ILoadableSeekable>> videoLoadables;
        private readonly List<LoadScope<ILoadableSeekable>> audioLoadables;

        private IntPtr deviceId;
        private IRenderable frame;

        private void Clear()
        {
            this.SetVideoLoadables(null);
            this.SetAudioLoadables(null);

            foreach (var render in _video)
            {
                if (render != null)
                    render.Dispose();
            }

            _video.Clear();
        }

        public override void SetChildOfSequence(bool value)
        {
            this.isChildOfSequence = value;
            foreach (var render in _video)
            {
                render.SetChildOfSequence(true);
            }
        }

        public override IEnumerable<ILoadableSeekable> VideoLoadables
        {
            get
            {
                var combined = new List<ILoadableSeekable>();

                foreach (var render in _video)
                {
                    combined.AddRange(render.VideoLoadables);
                }

                return combined;
            }
        }

        public override IEnumerable<ILoadableSeekable> AudioLoadables
        {
            get
            {
                var combined = new List<ILoadableSeekable>();

                foreach (var render in _video)
                {
                    combined.AddRange(render.AudioLoadables);                    
                }

                return combined;
            }
        }

        public override unsafe void Seek(RationalTime position, void* abortHandle)
        {
            var positionLocal = position - (RationalTime)Range.Begin;

            var videoIndex = _videoIndex;
            var audioIndex = _audioIndex;
            this.GetSequenceFramesAt(positionLocal, ref _videoIndex);
            _audioIndex = _videoIndex;

            if (videoIndex != _videoIndex)
                this.SetVideoLoadables();

            if (audioIndex != _audioIndex)
                this.SetAudioLoadables();


            lock (videoLoadables)
            lock (audioLoadables)
            {
                foreach (var scope in videoLoadables)
                {
                    scope.Loadable.Seek(positionLocal, abortHandle);
                }

                foreach (var scope in audioLoadables)
                {
                    scope.Loadable.Seek(positionLocal, abortHandle);
                }
            }
        }

        public override void ReleaseDeviceResources()
        {
            foreach (var render in _video)
            {
                render.ReleaseDeviceResources();
            }
        }

        public override unsafe void PrepareVideoFrame(
            Device device,
            RationalTime position,
            void* abortHandle)
        {
            var positionLocal = position - (RationalTime)Range.Begin;
            deviceId = device.Id;
            var videoIndex = _videoIndex;
            frame = this.GetSequenceFramesAt(positionLocal, ref _videoIndex);

            if (videoIndex != _videoIndex)
                this.SetVideoLoadables();

            if (frame != null)
            {
                var inPoint = positionLocal.ToTimeSpan();
                if (!frame.Range.Contains(inPoint))
                    frame = null;
            }

            if (frame != null)
            {
                frame.PrepareVideoFrame(device, positionLocal, abortHandle);
            }
        }

        public override void RenderVideoFrame(
            Device device,
            IScreenSizer screenSizer, float opacity)
        {
            var sequenceFrame = frame;
            if (sequenceFrame != null)
            {
                sequenceFrame.RenderVideoFrame(device, screenSizer, opacity);
            }
        }



        public override unsafe void GetMaxAudioRms(float* maxRms)
        {
            foreach (var render in _video)
            {
                if (render != null)
                    render.GetMaxAudioRms(maxRms);
            }
        }

        public override unsafe void RenderAudioFrame(
            AudioSample* targetBuffer,
            int targetBufferCount,
            RationalTime position,
            float targetRms,
            void* abortHandle)
        {
            var positionLocal = position - (RationalTime)this.Range.Begin;
            var targetDuration = RationalTime.FromSeconds((Rational)targetBufferCount / (Rational)48000);
            var positionEnd = positionLocal + targetDuration;

            var audioIndex = _audioIndex;
            var segment = this.GetSequenceFramesAt(positionLocal, ref _audioIndex);

            if (audioIndex != _audioIndex)
                this.SetAudioLoadables();

            do
            {
                if (segment != null)
                {
                    var inPoint = positionLocal.ToTimeSpan();

                    if (segment.Range.Contains(inPoint))
                    {
                        segment.RenderAudioFrame(
                            targetBuffer,
                            targetBufferCount,
                            positionLocal,
                            targetRms,
                            abortHandle);

                        var end = (RationalTime)segment.Range.End;
                        if (positionEnd <= end)
                            break;
                    }
                }

                audioIndex = _audioIndex;
                segment = this.GetSequenceFramesAt(ref _audioIndex);

                if (audioIndex != _audioIndex)
                    this.SetAudioLoadables();
            }
            while (segment != null);
        }

        public override bool CanSetInline(IRenderable other)
        {
            if (!base.CanSetInline(other))
                return false;

            var compound = other as RenderableSequence;
            if (compound == null)
                return false;

            if (_video.Count != compound._video.Count)
                return false;

            for (var n = 0; n < _video.Count; n++)
            {
                if (!_video[n].CanSetInline(compound._video[n]))
                    return false;
            }

            return true;
        }

        public override void SetInline(IRenderable other)
        {
            base.SetInline(other);
            var compound = (RenderableSequence)other;

            for (var n = 0; n < this._video.Count; n++)
            {
                _video[n].SetInline(compound._video[n]);
            }

            _audioIndex = -1;
            _videoIndex = -1;
        }

        public virtual bool Equals(RenderableSequence other)
        {
            return other != null && _video.ContentsEqual(other._video);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as RenderableSequence);
        }

        public override int GetHashCode()
        {
            return _video.GetContentHashCode();
        }

        private IRenderable GetSequenceFramesAt(RationalTime position, ref int videoIndex)
        {
            var inPoint = position.ToTimeSpan();
            var result = _video.IndexOfEntryOrPrevious(videoIndex, inPoint);
            videoIndex = result;

            return result < 0 ? null : _video[result];
        }

        private IRenderable GetSequenceFramesAt(ref int videoIndex)
        {
            var result = videoIndex + 1;
            if (_video.Count <= result)
                result = -1;

            videoIndex = result;

            return result < 0 ? null : _video[result];
        }

        private IList<ILoadableSeekable> GetVideoLoadables(int index)
        {
            if (index < 0) index = 0;

            var items = new List<ILoadableSeekable>();

            for (var n = index; n < System.Math.Min(_video.Count, index + 2); n++)
            {
                using (var enumerator = _video[n].VideoLoadables.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var item = enumerator.Current;
                        if (!items.ContainsReference(item))
                            items.Add(item);
                    }
                }
            }

            return items;
        }

        private IList<ILoadableSeekable> GetAudioLoadables(int index)
        {
            if (index < 0) index = 0;

            var items = new List<ILoadableSeekable>();

            for (var n = index; n < System.Math.Min(_video.Count, index + 2); n++)
            {
                using (var enumerator = _video[n].AudioLoadables.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var item = enumerator.Current;
                        if (!items.ContainsReference(item))
                            items.Add(item);
                    }
                }
            }

            return items;
        }

        private void SetVideoLoadables()
        {
            if (!this.isChildOfSequence)
                this.SetVideoLoadables(this.GetVideoLoadables(this._videoIndex));
        }

        private void SetAudioLoadables()
        {
            if (!this.isChildOfSequence)
                this.SetAudioLoadables(this.GetAudioLoadables(this._audioIndex));
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Clear();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
