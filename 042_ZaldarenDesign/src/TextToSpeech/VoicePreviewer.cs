/*
 * Gives each voice an audible sample that is played from a per-user cache, or synthesized through
 * ITextToSpeech and cached first. StartVoicePreview cancels any earlier preview, stops playback
 * and launches PreviewAsync without awaiting it. PreviewAsync copies the cached audio into one
 * temp file kept for this instance and hands that file to the audio player. A single
 * CancellationTokenSource field ties the calls together: each start replaces it, and stop, start
 * and disposal cancel it. Failures other than cancellation come back through the ErrorPreviewing
 * event, not as exceptions.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Audio;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.TextToSpeech;

/// <summary>
/// Previews voices by synthesizing a short sample text and playing it. Each sample is cached
/// in isolated storage for the current user so later previews of the same voice start quickly.
/// </summary>
internal sealed class VoicePreviewer : DisposableBase, IVoicePreviewer
{
    private const OutputFormat AudioFormat = OutputFormat.Mp3;
    /// <summary>
    /// Passed as text straight to SynthesizeSpeechAsync together with the MP3 format.
    /// </summary>
    private const string SampleRate = "22050";
    /// <summary>
    /// Name of the cache directory inside the isolated store; ClearCache empties only this
    /// directory.
    /// </summary>
    private const string IsolatedStoreName = "6221D47B";
    private const string AudioFileExtension = ".mp3";
    /// <summary>
    /// Buffer size for copying cached audio into the temp file that gets played.
    /// </summary>
    private const int TempFileCopyChunkSize = 81920;

    private IsolatedStorageFile isolatedStore;
    /// <summary>
    /// Set once by TempAudioFilePath and then reused, so each preview overwrites the same file.
    /// </summary>
    private string tempAudioFilePath;
    /// <summary>
    /// Null after a stop or disposal, until the next start creates a new one.
    /// </summary>
    private CancellationTokenSource previewCancellationTokenSource;
    private readonly ITextToSpeech textToSpeech;
    private readonly IAudioPlayer audioPlayer;
    private readonly IFileSystem fileSystem;

    public event EventHandler<VoicePreviewErrorArgs> ErrorPreviewing;

    /// <summary>
    /// The file name is the first 16 hex characters of a hash of a fresh GUID plus ".mp3", fixed
    /// for the lifetime of this instance.
    /// </summary>
    private string TempAudioFilePath
      => tempAudioFilePath ??= Path.Combine(PathHelper.GetTempPath(),
               $"{HashString(Guid.NewGuid().ToString())}{AudioFileExtension}");

    public VoicePreviewer(ITextToSpeech textToSpeech, IAudioPlayer audioPlayer, IFileSystem fileSystem)
    {
        this.textToSpeech = textToSpeech;
        this.audioPlayer = audioPlayer;
        this.fileSystem = fileSystem;

        // Creates the cache directory up front, so later lookups and ClearCache can rely on the
        // store being open.
        InitializeIsolatedStore();
    }

    public void StartVoicePreview(IVoice voice)
    {
        // With reset set to true, the previous source is cancelled and a new one is returned, so
        // only the newest preview can still play.
        CancellationTokenSource cts = CancelInFlightVoicePreview(true);
        StopAudioPlayer();
        // Not awaited; the outcome surfaces only as playback or as an ErrorPreviewing event.
        PreviewAsync(voice, cts.Token);
    }

    public void StopVoicePreview()
    {
        CancelInFlightVoicePreview();
        StopAudioPlayer();
    }

    public void ClearCache()
    {
        // After disposal the isolated store has been disposed too, so the call does nothing.
        if (IsDisposed) return;
        // Clear the voice preview cache but not the actually sound library
        if (!isolatedStore.DirectoryExists(IsolatedStoreName)) return;

        // GetFileNames returns bare file names, so each one is joined with the directory again
        // before deleting.
        foreach (string file in isolatedStore.GetFileNames($"{IsolatedStoreName}/*"))
        {
            isolatedStore.DeleteFile(Path.Combine(IsolatedStoreName, file));
        }
    }

    /// <summary>
    /// Cancelling first lets a running PreviewAsync see the cancellation and skip playback before
    /// the player and store are disposed.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        // cancel any in-flight playback first
        CancelInFlightVoicePreview();
        ((IDisposable)audioPlayer).Dispose();
        isolatedStore.Dispose();

        // If no preview ever ran, this getter only creates a path, and no file exists at it.
        if (fileSystem.FileExists(TempAudioFilePath))
        {
            FileHelper.TryDelete(TempAudioFilePath);
        }
    }

    protected override void DisposeUnmanagedResources()
    {
        // do nothing
    }

    private void InitializeIsolatedStore()
    {
        isolatedStore = IsolatedStorageFile.GetUserStoreForDomain();
        // GetDirectoryNames treats the name as a search pattern; an empty result means the
        // directory is missing.
        if (isolatedStore.GetDirectoryNames(IsolatedStoreName).Length == 0)
        {
            isolatedStore.CreateDirectory(IsolatedStoreName);
        }
    }

    private CancellationTokenSource CancelInFlightVoicePreview(bool reset = false)
    {
        // The old source is cancelled before it is disposed, so its preview sees the request.
        // Without reset the field ends up null and null is returned.
        previewCancellationTokenSource?.Cancel();
        previewCancellationTokenSource?.Dispose();
        previewCancellationTokenSource = null;
        if (reset) previewCancellationTokenSource = new();
        return previewCancellationTokenSource;
    }

    /// <summary>
    /// async void means no exception can reach StartVoicePreview, which is why every exception is
    /// caught below.
    /// </summary>
    private async void PreviewAsync(IVoice voice, CancellationToken cancellationToken)
    {
        try
        {
            using (IsolatedStorageFileStream cachedVoiceStream =
              await GetVoicePreviewStreamAsync(voice, cancellationToken).ConfigureAwait(true))
            {
                // FileMode.Create truncates the previous preview's audio; ReadWrite sharing keeps
                // other open handles on the file from blocking the open.
                using (FileStream tempFileStream =
                  new(TempAudioFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // Checked after both streams are open, so a preview cancelled during download
                    // or synthesis never overwrites the temp file.
                    if (ShouldCancelPreview(cancellationToken)) return;

                    await cachedVoiceStream
                      .CopyToAsync(tempFileStream, TempFileCopyChunkSize, cancellationToken)
                      .ConfigureAwait(true);
                }
            }

            // if cancellation occurs until playback starts, we exit without playing
            if (ShouldCancelPreview(cancellationToken)) return;

            // ConfigureAwait(true) keeps the continuation on the context StartVoicePreview ran on,
            // so Play and any ErrorPreviewing event run there too.
            audioPlayer.Play(TempAudioFilePath);
        }
        catch (Exception exception)
        {
            // If the cancellation token was marked as cancelled, then the operation
            // has been canceled and should not be treated as an error.
            if (exception is OperationCanceledException && cancellationToken.IsCancellationRequested) return;
            NotifyErrorPreviewing(voice, exception);
        }
    }

    private void StopAudioPlayer()
    {
        audioPlayer.Stop();
    }

    /// <summary>
    /// Gets a stream containing the preview of the voice either by retrieving it from the isolated storage
    /// or downloading it from the API.
    /// </summary>
    /// <returns>Preview audio stream</returns>
    private Task<IsolatedStorageFileStream> GetVoicePreviewStreamAsync(IVoice voice,
      CancellationToken cancellationToken)
    {
        // A cache hit is wrapped in an already-completed task, so callers handle both paths the
        // same way.
        string voiceFilePath = GetVoiceFilePath(voice);
        return isolatedStore.FileExists(voiceFilePath)
          ? Task.FromResult(isolatedStore.OpenFile(voiceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
          : DownloadVoicePreviewAsync(voice, cancellationToken);
    }

    private async Task<IsolatedStorageFileStream> DownloadVoicePreviewAsync(IVoice voice,
      CancellationToken cancellationToken)
    {
        string tempAudioFile = null;

        try
        {
            // Returns the path of a synthesized file outside the store, which the finally block
            // below deletes.
            tempAudioFile = await textToSpeech
              .SynthesizeSpeechAsync(voice.RunningEngine, AudioFormat.StringValue(), SampleRate, voice.PreviewText(),
                voice.Id, cancellationToken)
              .ConfigureAwait(true);

            if (ShouldCancelPreview(cancellationToken))
            {
                // Turned into a cancellation so that PreviewAsync drops it silently instead of
                // reporting it as an error.
                throw new OperationCanceledException();
            }

            string voiceFilePath = GetVoiceFilePath(voice);
            IsolatedStorageFileStream voiceStream = isolatedStore.CreateFile(voiceFilePath);

            bool isInitialized = false;
            try
            {
                using (FileStream tempFileStream = File.OpenRead(tempAudioFile))
                {
                    await tempFileStream.CopyToAsync(voiceStream).ConfigureAwait(true);
                    // Rewinds so that PreviewAsync copies the audio from its first byte.
                    voiceStream.Position = 0;
                }

                isInitialized = true;
                return voiceStream;
            }
            finally
            {
                // A failed copy would leave a truncated cache file that later previews treat as a
                // hit, so it is closed and deleted. Failures while closing or deleting are ignored
                // so the original exception still propagates.
                if (!isInitialized)
                {
                    try
                    {
                        await voiceStream.DisposeAsync().ConfigureAwait(true);
                    }
                    catch (IOException)
                    {
                        // ignore if an exception occurs closing a locked file.
                    }

                    try
                    {
                        isolatedStore.DeleteFile(voiceFilePath);
                    }
                    catch (Exception ex) when (ex is IsolatedStorageException or InvalidOperationException)
                    {
                        // ignore if an exception occurs deleting a locked file.
                    }
                }
            }
        }
        catch (ObjectDisposedException ex)
        {
            // If the voice previewer is disposed while the audio is being streamed then treat
            // the disposal as cancelling the stream.
            throw new OperationCanceledException(ex.Message, ex);
        }
        finally
        {
            // Runs on success, failure and cancellation, so the synthesized file never outlives
            // this call.
            if (!string.IsNullOrEmpty(tempAudioFile) && File.Exists(tempAudioFile))
            {
                FileHelper.TryDelete(tempAudioFile);
            }
        }
    }

    private void NotifyErrorPreviewing(IVoice previewVoice, Exception error)
    {
        OnErrorPreviewing(new VoicePreviewErrorArgs(previewVoice, error));
    }

    private void OnErrorPreviewing(VoicePreviewErrorArgs args)
    {
        ErrorPreviewing?.Invoke(this, args);
    }

    /// <summary>
    /// The key joins Id, Name, Gender, LanguageCode and RunningEngine. The same voice on another
    /// engine therefore gets its own cache file.
    /// </summary>
    private static string GetVoiceFilePath(IVoice voice) =>
      Path.Combine(IsolatedStoreName,
          $"{HashString(voice.Id + voice.Name + voice.Gender + voice.LanguageCode + voice.RunningEngine)}{AudioFileExtension}");

    private static string HashString(string unhashed)
    {
        using SHA256 sha = SHA256.Create();
        // Keeps the first 8 bytes of the SHA-256 digest, which gives 16 uppercase hex characters.
        string hashed = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(unhashed)), 0, 8);
        return hashed;
    }

    /// <summary>
    /// Disposal counts as cancellation, so an in-flight preview stops even if its token was never
    /// cancelled.
    /// </summary>
    private bool ShouldCancelPreview(CancellationToken cancellation)
        // Cancel preview if disposed or cancellation was requested
      => IsDisposed || cancellation.IsCancellationRequested;
}

/// <summary>
/// Carries the voice whose preview failed and the exception raised, for ErrorPreviewing handlers.
/// </summary>
public sealed class VoicePreviewErrorArgs : EventArgs
{
    public IVoice Voice { get; }

    public Exception Error { get; }

    public VoicePreviewErrorArgs(IVoice voice, Exception error)
    {
        Voice = voice;
        Error = error;
    }
}
