/*
 * Supplies audio for a composition. When the filter asks for a buffer at a position, it converts
 * the position to RationalTime and has the composition render samples straight into that buffer.
 */
using System;
using Zaldaren.Model;
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform
{
    class ComposerAudioRenderer : ComposerAudioRendererFilterHandler
    {
        #region Overrides of ComposerAudioRendererFilterHandler

        protected unsafe override void OnPrepare(TimeSpan position, AudioSample* targetBuffer, int targetBufferCount, void* abortHandle)
        {
            RationalTime rt = (RationalTime)position;
            // The composition writes targetBufferCount samples into the native buffer. The abort
            // handle is passed through so rendering can stop early.
            _composition.RenderAudioFrame(targetBuffer, targetBufferCount, rt, float.NaN, abortHandle);
        }

        #endregion

        #region Fields

        IComposition _composition;

        #endregion

        #region Constructors

        public ComposerAudioRenderer(IComposition composition, int channelCount, int sampleRate, int bitDepth, RationalTime frameDuration)
            : base(channelCount, sampleRate, bitDepth, frameDuration)
        {
            _composition = composition;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The disposing path has nothing of its own to release, but the finally block guarantees
        /// the base class still tears down the native filter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(disposing);
        }
        #endregion
    }
}
