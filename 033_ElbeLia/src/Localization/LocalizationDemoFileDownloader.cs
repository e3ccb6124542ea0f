/*
 * Finds the localization demo file in a team-slides service's global file list and downloads it,
 * reporting progress on a 0–100 scale. It reports step 1 while fetching the list, then picks the
 * first file whose type matches "l10n_demo" ignoring case, and maps the download percentage onto
 * steps 10–100. Cancellation propagates as OperationCanceledException. Any other exception, an
 * empty list, a missing demo entry or an empty returned path becomes a Failed result.
 */
using System;
using System.Globalization;
using System.Linq;
using Zaldaren.Design.Localization;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Localization;

internal sealed class LocalizationDemoFileDownloader : ILocalizationDemoFileDownloader
{
  private const string LocalizationDemoFileType = "l10n_demo";

  private readonly ITeamSlides teamSlides;

  public LocalizationDemoFileDownloader(ITeamSlides teamSlides)
  {
    this.teamSlides = teamSlides;
  }

  public async Task<LocalizationDemoDownloadResult> DownloadAsync(
    IProgress<ThreadedWaitDialogProgressData>? progress,
    CancellationToken cancellationToken)
  {
    GlobalFilesResponse response;
    try
    {
      progress?.Report(new ThreadedWaitDialogProgressData
      {
        CurrentStep = 1,
        TotalSteps = 100,
        ProgressText = ElbeLia.Properties.Resources.LocalizationDemoDownloadFetchingList,
        IsCancelable = true,
      });

      response = await teamSlides.GetGlobalFilesAsync(cancellationToken).ConfigureAwait(false);
    }
    catch (OperationCanceledException)
    {
      // Rethrown so that cancellation reaches the caller instead of being reported as a failed
      // download.
      throw;
    }
    catch (Exception)
    {
      return LocalizationDemoDownloadResult.Failed();
    }

    if (response?.Files == null || response.Files.Count == 0)
    {
      return LocalizationDemoDownloadResult.Failed();
    }

    // If several files have the demo type, the first one in the list is used.
    var demoFile = response.Files.FirstOrDefault(f => string.Equals(
      f.Type, LocalizationDemoFileType, StringComparison.OrdinalIgnoreCase));

    if (demoFile == null)
    {
      return LocalizationDemoDownloadResult.Failed();
    }

    string? path;
    try
    {
      var progressReporter = new Progress<int>(pct =>
      {
        progress?.Report(new ThreadedWaitDialogProgressData
        {
          CurrentStep = Math.Min(100, 10 + (pct * 90 / 100)),
          TotalSteps = 100,
          ProgressText = string.Format(
            CultureInfo.CurrentCulture,
            ElbeLia.Properties.Resources.LocalizationDemoDownloadProgressFormat,
            pct),
          IsCancelable = true,
        });
      });

      path = await teamSlides
        .DownloadGlobalFileAsync(demoFile.Id, progressReporter, cancellationToken)
        .ConfigureAwait(false);
    }
    catch (OperationCanceledException)
    {
      throw;
    }
    catch (Exception)
    {
      return LocalizationDemoDownloadResult.Failed();
    }

    // A download that completes without a usable path is treated as a failure, not as a success
    // with no file.
    if (string.IsNullOrEmpty(path))
    {
      return LocalizationDemoDownloadResult.Failed();
    }

    return LocalizationDemoDownloadResult.Success(path);
  }
}
