/*
 * Represents one entry in an image-style combo box, holding an id, display name, prompt, version
 * and preview image. Both public constructors chain to the private one for the text fields. One
 * then starts an unawaited download from a preview URL, and the other converts an in-memory image.
 * ImageSource raises a change notification, so a bound view updates when a download completes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Net.Http;
using Zaldaren.Wpf;
using Serilog;
using System.Threading.Tasks;
using Zaldaren;

namespace ElbeLia.Ai.Images.ViewModel
{
    internal sealed class AiImageStyleComboItem : NotifyPropertyChangedSource
    {
        public string Id { get; }
        public string Prompt { get; }
        public string DisplayName { get; }
        public string Version { get; }

        private bool selected;
        public bool Selected
        {
            get => selected;
            set => SetField(ref selected, value);
        }

        private System.Windows.Media.ImageSource? imageSource;
        public System.Windows.Media.ImageSource? ImageSource
        {
            get => imageSource;
            private set => SetField(ref imageSource, value);
        }

        public AiImageStyleComboItem(string id,
            string displayName,
            string prompt,
            string? previewUrl,
            string? version) : this(id, displayName, prompt, version)
        {
            // The download is not awaited, so the constructor returns right away and ImageSource
            // stays null until the download succeeds.
            LoadImageAsync(previewUrl).Forget();
        }

        public AiImageStyleComboItem(string id,
            string displayName,
            string prompt,
            Image? previewImage,
            string? version) : this(id, displayName, prompt, version)
        {
            ImageSource = previewImage.ToBitmapImage();
        }

        private AiImageStyleComboItem(string id,
            string displayName,
            string prompt,
            string? version)
        {
            Id = id;
            DisplayName = displayName;
            Prompt = prompt;
            Version = version;
        }

        /// <summary>
        /// The combo box shows the display name when no item template is applied.
        /// </summary>
        public override string ToString() => DisplayName;

        public async Task LoadImageAsync(string? url)
        {
            try
            {
                // A null URL ends the method without downloading, leaving ImageSource unchanged.
                if (url is null)
                {
                    return;
                }

                // Each call creates its own HttpClient and disposes it when the method exits.
                using var client = new HttpClient();
                // ConfigureAwait(true) resumes on the captured context, so the ImageSource setter
                // and its notification run on the calling thread's context, such as the UI thread.
                using var response = await client.GetAsync(url)
                    .ConfigureAwait(true);

                // A non-success status ends the method silently, with no report and no image.
                if (!response.IsSuccessStatusCode)
                {
                    return;
                }

                // The whole body is buffered before decoding. The stream and bitmap stay alive
                // until the end of the method, after the conversion.
                using var stream = new MemoryStream(await response.Content.ReadAsByteArrayAsync()
                    .ConfigureAwait(true));
                using var bitmap = Image.FromStream(stream);

                ImageSource = bitmap.ToBitmapImage();
            }
            catch (Exception e) when(e is not TaskCanceledException)
            {
                // Network and decode failures are reported without awaiting. TaskCanceledException
                // is excluded by the filter, so it leaves the method as a cancelled task.
                Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            }
        }
    }
}
