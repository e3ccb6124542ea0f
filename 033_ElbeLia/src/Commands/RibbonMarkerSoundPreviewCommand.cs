/*
 * Preview/Stop toggle for the marker audio. It plays or stops exFormatterContext.MarkerAudioAsset
 * and refreshes itself from that asset's Playing and Stopped events. Play subscribes both handlers
 * before starting playback. asset_Stopped updates the command, unsubscribes those handlers and
 * removes this command as a message filter. The label and the image switch between Stop and
 * Preview according to Checked.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using WindowsForms = System.Windows.Forms;
using WinResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerSoundPreviewCommand : PreviewMediaCommand
    {
        internal RibbonMarkerSoundPreviewCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Play);
            Enabled = false;
            Visible = true;
        }

        public override string Text => Checked ? WinResources.AndStop : WinResources.AndPreview;

        protected override bool IsPlaying
        {
            get
            {
                var asset = exFormatterContext.MarkerAudioAsset;
                // A missing asset counts as not playing.
                return asset != null && asset.IsPlaying;
            }
        }

        protected override void Play()
        {
            var asset = exFormatterContext.MarkerAudioAsset;
            if (asset != null)
            {
                // Handlers are attached before Play, so a Playing event raised during the call is
                // not missed; asset_Stopped removes them again.
                asset.Playing += asset_Playing;
                asset.Stopped += asset_Stopped;
                asset.Play();
            }
        }

        protected override void Stop()
        {
            var asset = exFormatterContext.MarkerAudioAsset;

            if (asset != null)
            {
                // Only asks the asset to stop; the handlers are cleaned up when its Stopped event
                // arrives.
                asset.Stop();
            }
        }

        /// <summary>
        /// The base reads this to know whether any marker audio exists to preview.
        /// </summary>
        protected override bool HasMedia => exFormatterContext.MarkerAudioAsset != null;

        private void asset_Playing(object sender, EventArgs e)
        {
            Update(null);
        }

        private void asset_Stopped(object sender, EventArgs e)
        {
            Update(null);

            // The handlers are removed from the sender, so later plays do not stack duplicate
            // subscriptions.
            if (sender is IAudioAsset audio)
            {
                audio.Playing -= asset_Playing;
                audio.Stopped -= asset_Stopped;
            }

            // Passing this to the WinForms RemoveMessageFilter means the command is an
            // IMessageFilter; once playback stops it no longer receives application messages.
            WindowsForms.Application.RemoveMessageFilter(this);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Visible = true;

            // The image is swapped only while enabled, so a disabled button keeps its last image.
            if (Enabled)
            {
                Image = StockResources.GetSharedImage(Checked ? StockImages.StopBold : StockImages.Play);
            }

            Refresh();
        }
    }
}
