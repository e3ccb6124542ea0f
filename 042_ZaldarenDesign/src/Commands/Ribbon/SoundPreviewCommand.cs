/*
 * This command previews the sound in the formatter context by filling in the play, stop and state
 * hooks of PreviewMediaCommand. Play waits for the sound's wave file task to finish and subscribes
 * to the sound's Playing and Stopped events. It then starts playback and updates the
 * RibbonSoundPreview command. The Stopped handler detaches both events, so each play leaves only
 * one subscription.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class SoundPreviewCommand : PreviewMediaCommand
    {
        #region Methods

        public SoundPreviewCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SpeakerSettings_16x16_72);
            Enabled = false;
            Visible = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.PreviewAudio; }
        }

        protected override bool IsPlaying
        {
            get { return Sound != null && Sound.IsPlaying; }
        }

        /// <summary>
        /// The sound is read from FormatterContext on every access, so it can change between calls
        /// if the selection changes.
        /// </summary>
        protected virtual ISound Sound
        {
            get
            {
                return FormatterContext.Sound;
            }
        }

        protected override void Play()
        {
            if (Sound != null)
            {
                // A wait cursor shows while the wave path task, if there is one, completes before
                // playback starts.
                using (new WaitCursor())
                {
                    var asyncTaskStatus = Sound.SoundTimeLayerContext.SoundTimeLayerRenderer.WavePathAsyncStatus;
                    asyncTaskStatus?.WaitToComplete();
                }

                Sound.Playing += sound_Playing;
                Sound.Stopped += sound_Stopped;
                Sound.Play();
                Command.GetCommand("RibbonSoundPreview").Update();
            }
        }

        protected override void Stop()
        {
            // The message filter is removed whether or not a sound is playing.
            Application.RemoveMessageFilter(this);
            if (Sound != null && Sound.IsPlaying)
            {
                Sound.Stop();
                Command.GetCommand("RibbonSoundPreview").Update();
            }
        }

        private void sound_Playing(object sender, EventArgs e)
        {
            Update();
        }

        private void sound_Stopped(object sender, EventArgs e)
        {
            Application.RemoveMessageFilter(this);
            Update();

            // The handlers are detached from the sound that raised the event, which may not be the
            // current Sound.
            ISound sound = sender as ISound;
            if (sound != null)
            {
                sound.Playing -= sound_Playing;
                sound.Stopped -= sound_Stopped;
            }
        }

        protected override bool HasMedia
        {
            get
            {
                // There is media only with exactly one shape and a sound that has an asset.
                return FormatterContext.Sound != null && FormatterContext.Shapes.Count == 1 && FormatterContext.Sound.HasAsset;
            }
        }

        #endregion
    }
}
