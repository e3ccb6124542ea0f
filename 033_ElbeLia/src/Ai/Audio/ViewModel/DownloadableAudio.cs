/*
 * An audio item with a remote Url that is downloaded to a temporary .mp3 just before playing,
 * instead of playing when it is selected.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Zaldaren.Internal;
using Zaldaren.IO;
using Zaldaren;

namespace ElbeLia.Ai.Audio.ViewModel;

internal abstract class DownloadableAudio : PlayableAudio
{
    public string Url { get; protected set; }

    public override bool PlaysOnSelection => false;

    protected override async Task OnBeforePlayAsync()
    {
        // Skips the download when Url is an existing local path, is not a valid URL, or a download
        // is already under way.
        if (!System.IO.File.Exists(Url) && UrlHelper.IsValidUrl(Url) && !IsPreparing)
        {
            await DownloadAsync().ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Stops this audio when it is the one playing.
    /// </summary>
    public void CancelPendingPlay()
    {
        AiAudioPlayer.Instance.Stop(this);
    }

    private async Task DownloadAsync()
    {
        IsPreparing = true;

        try
        {
            using var client = new HttpClient();
            var bytes = await client.GetByteArrayAsync(Url).ConfigureAwait(true);
            var path  = PathHelper.GetTempFileName(".mp3");

            System.IO.File.WriteAllBytes(path, bytes);

            File = path;
        }
        catch (Exception ex)
        {
            // Failures are reported without blocking and leave File unchanged, so CanPlay does not
            // become true from this attempt.
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }
        finally
        {
            IsPreparing = false;
        }
    }
}
