/*
 * Backs a dialog that packages a 4:3 and a 16:9 .story template into a zip, or builds a thumbnail
 * palette from the same pair. Path and validation settings are persisted on every change. Both
 * async commands share an IsBusy guard and open the pair through the project factory. They check
 * the two sides against each other, then hand the heavy work to a thread-pool task with a progress
 * observer that feeds ProgressValue. Errors and information found along the way are queued, and
 * they are only logged and raised through the Error and Information events in the finally block,
 * after IsBusy is cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren;
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization;
using ElbeLia.Packaging.Templates.Model;
using ElbeLia.Properties;
using Zaldaren.Wpf;
using Microsoft.Extensions.Logging;
using Properties = ElbeLia.Packaging.Templates.Properties;

namespace ElbeLia.Packaging.Templates.ViewModel
{
    internal sealed class TemplatePackagingDialogViewModel : NotifyPropertyChangedSource, ITemplatePackagingDialogViewModel
    {
        /// <summary>
        /// Appended to the 4:3 file's name, without its extension, to form the output zip name; see
        /// GetDestinationFilePath.
        /// </summary>
        private const string OutputFileSuffix = "_template.zip";
        private double progressValue;
        private bool isBusy;
        /// <summary>
        /// The path and validation fields start from the saved user settings; their setters write
        /// each change back and save at once.
        /// </summary>
        private string fourByThreePath = Properties.Settings.Default.FourByThreePath;
        private string sixteenByNinePath = Properties.Settings.Default.SixteenByNinePath;
        private string outputDirectoryPath = Properties.Settings.Default.OutputDirectoryPath;
        private bool isSlideTitleValidationEnabled = Properties.Settings.Default.IsSlideTitleValidationEnabled;
        private readonly IWaitCursor waitCursor;
        private readonly ISlideValidator slideValidator;
        private readonly IMultipleAspectRatioTemplateProjectFactory multipleAspectRatioTemplateProjectFactory;
        private readonly TemplatePackager.Factory templatePackagerFactory;
        private readonly ThumbnailPaletteGenerator.Factory thumbnailPaletteGeneratorFactory;
        private readonly DelegateFactories.ProgressObserver progressObserverFactory;
        /// <summary>
        /// Deferred Error and Information reports, queued by ReportError and ReportInformation and
        /// run in order by ProcessMessages.
        /// </summary>
        private readonly List<Action> postProcessingMessages = new List<Action>();

        public event EventHandler<string> Information;

        public event EventHandler<string> Error;

        public string FourByThreePath
        {
            get => fourByThreePath;
            // Saves the settings on every assignment, even when the value has not changed.
            set
            {
                fourByThreePath = value;
                NotifyPropertyChanged();
                Properties.Settings.Default.FourByThreePath = value;
                Properties.Settings.Default.Save();
            }
        }

        public string SixteenByNinePath
        {
            get => sixteenByNinePath;
            set
            {
                sixteenByNinePath = value;
                NotifyPropertyChanged();
                Properties.Settings.Default.SixteenByNinePath = value;
                Properties.Settings.Default.Save();
            }
        }

        public string OutputDirectoryPath
        {
            get => outputDirectoryPath;
            set
            {
                outputDirectoryPath = value;
                NotifyPropertyChanged();
                Properties.Settings.Default.OutputDirectoryPath = value;
                Properties.Settings.Default.Save();
            }
        }

        public bool IsSlideTitleValidationEnabled
        {
            get => isSlideTitleValidationEnabled;
            set
            {
                isSlideTitleValidationEnabled = value;
                NotifyPropertyChanged();
                Properties.Settings.Default.IsSlideTitleValidationEnabled = value;
                Properties.Settings.Default.Save();
            }
        }

        public double ProgressValue
        {
            get => progressValue;
            set
            {
                progressValue = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                // Skips the notification when the value is unchanged, unlike the path setters.
                if (value == isBusy) return;
                isBusy = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand ProcessCommand { get; }

        public ICommand ThumbnailCommand { get; }

        public TemplatePackagingDialogViewModel(
            IWaitCursor waitCursor,
            ISlideValidator slideValidator,
            IMultipleAspectRatioTemplateProjectFactory multipleAspectRatioTemplateProjectFactory,
            TemplatePackager.Factory templatePackagerFactory,
            ThumbnailPaletteGenerator.Factory thumbnailPaletteGeneratorFactory,
            DelegateFactories.ProgressObserver progressObserverFactory)
        {
            this.waitCursor = waitCursor;
            this.slideValidator = slideValidator;
            this.multipleAspectRatioTemplateProjectFactory = multipleAspectRatioTemplateProjectFactory;
            this.templatePackagerFactory = templatePackagerFactory;
            this.thumbnailPaletteGeneratorFactory = thumbnailPaletteGeneratorFactory;
            this.progressObserverFactory = progressObserverFactory;
            // Both commands run the async methods below, and each method guards itself with
            // IsBusy.
            ProcessCommand = new AsyncCommand(Process);
            ThumbnailCommand = new AsyncCommand(GenerateThumbnailPalette);
        }

        private async Task Process()
        {
            // This early return sits outside the try, so the finally block does not run and cannot
            // clear the IsBusy flag owned by the call already in progress. The check and the set
            // below both happen before the first await, so a second invocation on the same thread
            // sees the flag.
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;

                using (waitCursor.Show())
                using (IMultipleAspectRatioTemplateProject provider = multipleAspectRatioTemplateProjectFactory.Create(FourByThreePath, SixteenByNinePath))
                {
                    // Returning here still runs the finally block, which clears IsBusy and flushes
                    // the queued messages.
                    if (provider == null)
                    {
                        return;
                    }

                    // The slides are fetched first, which throws InvalidOperationException when
                    // either file failed to open, before the font and feature calls below read the
                    // story files.
                    IList<ITemplateSlide> fourThreeSlides = provider.GetFourThreeSlides();
                    IList<ITemplateSlide> sixteenNineSlides = provider.GetSixteenNineSlides();

                    SlideValidationResult slideValidationResult = slideValidator.Validate(fourThreeSlides, sixteenNineSlides);
                    // Any reason other than None stops packaging, and the validator supplies the
                    // error text.
                    if (slideValidationResult.Reason != SlideValidationFailureReason.None)
                    {
                        ReportError(slideValidator.GetErrorMessage(slideValidationResult));
                        return;
                    }

                    List<string> fourThreeFonts = provider.GetFourThreeFontFaces().ToList();
                    List<string> sixteenNineFonts = provider.GetSixteenNineFontFaces().ToList();
                    // The two font lists must be Equivalent; otherwise both lists are reported one
                    // per line and nothing is packaged.
                    if (!fourThreeFonts.Equivalent(sixteenNineFonts))
                    {
                        ReportError(string.Format(
                            Resources.InconsistentPackageFonts,
                            Environment.NewLine,
                            string.Join(Environment.NewLine, fourThreeFonts),
                            string.Join(Environment.NewLine, sixteenNineFonts)));
                        return;
                    }

                    // Only the 4:3 list is reported, because it has just been checked against the
                    // 16:9 list.
                    if (fourThreeFonts.Any())
                    {
                        ReportInformation(string.Format(
                            Resources.FontsUsedByThisTemplate,
                            Environment.NewLine,
                            string.Join(Environment.NewLine, fourThreeFonts)));
                    }

                    List<string> fourThreeFeatures = provider.GetFourThreeFeatureManifest().ToList();
                    List<string> sixteenNineFeatures = provider.GetSixteenNineFeatureManifest().ToList();
                    // Feature manifests follow the same rule as fonts: a mismatch reports both
                    // lists and stops packaging.
                    if (!fourThreeFeatures.Equivalent(sixteenNineFeatures))
                    {
                        ReportError(string.Format(
                            Resources.InconsistentFeatureManifests,
                            Environment.NewLine,
                            string.Join(Environment.NewLine, fourThreeFeatures),
                            string.Join(Environment.NewLine, sixteenNineFeatures)));
                        return;
                    }

                    if (fourThreeFeatures.Any())
                    {
                        ReportInformation(string.Format(
                            Resources.FeatureManifestForThisTemplate,
                            Environment.NewLine,
                            string.Join(Environment.NewLine, fourThreeFeatures)));
                    }

                    // Packaging runs on the thread pool with its own progress observer, and the
                    // destination path is computed inside the task from the current property
                    // values. ConfigureAwait(true) resumes on the captured context, so the finally
                    // block updates IsBusy and raises events there.
                    await Task.Run(() =>
                    {
                        templatePackagerFactory(CreateProgressObserver(), FourByThreePath, SixteenByNinePath).Package(
                            fourThreeSlides,
                            sixteenNineSlides,
                            GetDestinationFilePath());
                    }).ConfigureAwait(true);
                }
            }
            catch (InvalidOperationException ioex)
            {
                // The message is shown as is; path and open errors from the project factory and
                // the slide getters arrive here.
                ReportError(ioex.Message);
            }
            catch (Exception ex)
            {
                // Other failures are wrapped in the PackageOperationFailed format, with the
                // exception message as its argument.
                ReportError(Resources.PackageOperationFailed, ex.Message);
            }
            finally
            {
                IsBusy = false;
                // Completes a newly created observer rather than the one used by the task, which
                // is created inside the lambda.
                CreateProgressObserver().OnCompleted();
                // Messages queued during the run are logged and raised only now, after IsBusy is
                // false.
                ProcessMessages();
            }
        }

        private string GetDestinationFilePath()
        {
            // Example: OutputDirectoryPath out and FourByThreePath C:\t\Deck.story give
            // out\Deck_template.zip; the 16:9 path does not affect the name.
            return Path.Combine(OutputDirectoryPath, Path.GetFileNameWithoutExtension(FourByThreePath) + OutputFileSuffix);
        }

        private async Task GenerateThumbnailPalette()
        {
            if (IsBusy)
            {
                return;
            }

            // Created once before the try, so the same observer reports progress in the task and
            // is completed in finally.
            IObserver<int> progressObserver = CreateProgressObserver();

            try
            {
                IsBusy = true;

                using (waitCursor.Show())
                using (IMultipleAspectRatioTemplateProject provider = multipleAspectRatioTemplateProjectFactory.Create(FourByThreePath, SixteenByNinePath))
                {
                    if (provider == null)
                    {
                        return;
                    }

                    // The thumbnail lists may hold null entries for slides without thumbnails, and
                    // the validator's image overload checks both lists before generation.
                    IList<Image> fourThreeThumbnails = provider.GetFourThreeThumbnails();
                    IList<Image> sixteenNineThumbnails = provider.GetSixteenNineThumbnails();

                    SlideValidationResult slideValidationResult = slideValidator.Validate(fourThreeThumbnails, sixteenNineThumbnails);
                    if (slideValidationResult.Reason != SlideValidationFailureReason.None)
                    {
                        ReportError(slideValidator.GetErrorMessage(slideValidationResult));
                        return;
                    }

                    await Task.Run(() =>
                    {
                        thumbnailPaletteGeneratorFactory(progressObserver).GeneratePalette(fourThreeThumbnails, sixteenNineThumbnails);
                    }).ConfigureAwait(true);
                }
            }
            catch (InvalidOperationException ioex)
            {
                ReportError(ioex.Message);
            }
            catch (Exception ex)
            {
                // The exception object itself is the format argument, so the message includes its
                // string form rather than only ex.Message.
                ReportError(Resources.ThumbnailPaletteGenerationFailed, ex);
            }
            finally
            {
                IsBusy = false;
                progressObserver.OnCompleted();
                ProcessMessages();
            }
        }

        private IObserver<int> CreateProgressObserver()
        {
            // The first callback copies each reported value into ProgressValue, and the second
            // sets it back to 0.
            return progressObserverFactory(value =>
            {
                ProgressValue = value;
            }, () => ProgressValue = 0);
        }

        private void ProcessMessages()
        {
            // Runs the queued reports in the order they were added, then empties the queue. If one
            // throws, the flush stops before Clear and every action stays queued.
            postProcessingMessages.ForEach(act => act());
            postProcessingMessages.Clear();
        }

        /// <summary>
        /// Formatting is deferred until flush. When args are given, the message must be a valid
        /// format string for them, or string.Format throws during the flush.
        /// </summary>
        private void ReportError(string message, params object[] args)
        {
            postProcessingMessages.Add(() =>
            {
                // With no args the message is used literally, so braces in an exception message
                // are not treated as format items.
                string formattedMessage = args == null || args.Length == 0 ? message : string.Format(message, args);
                // The log entry wraps the text in the Resources.Error format, while subscribers to
                // Error receive the unwrapped text.
                Loggers.TemplatePackager.LogError("{PackagingError}", string.Format(Resources.Error, formattedMessage));
                Error?.Invoke(this, formattedMessage);
            });
        }

        private void ReportInformation(string message, params object[] args)
        {
            postProcessingMessages.Add(() =>
            {
                string formattedMessage = args == null || args.Length == 0 ? message : string.Format(message, args);
                // Unlike errors, information is logged without an extra wrapping format.
                Loggers.TemplatePackager.LogInformation("{PackagingInformation}", formattedMessage);
                Information?.Invoke(this, formattedMessage);
            });
        }
    }
}
