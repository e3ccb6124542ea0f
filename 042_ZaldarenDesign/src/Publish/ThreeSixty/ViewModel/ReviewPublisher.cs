/*
 * Publishes the current project to an online review service and reports the outcome on the
 * caller's PublishArgs. A multi-language project reuses the chosen stack or creates one, writes
 * translation files, packages them with the project files, and uploads one package with a variant
 * per non-primary language. A single-language project is packaged and uploaded as one item.
 * Packaging, thumbnail rendering and translation output come from injected delegates, while
 * IReview does the upload. Whether a new item is created or an existing one is updated is read
 * from the UI context at upload time. On success a copy-link action and a success description are
 * added and the primary item is linked to the project.
 */
using System.Linq;
using System.IO;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Actions;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Autofac;
using SerilogTracing;
using Zaldaren.Threading;
using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// itemTitle is instance state that is cleared at the start of each public PublishAsync call, so
/// concurrent publishes on one instance share it.
/// </summary>
internal sealed class ReviewPublisher
{
    /// <summary>
    /// Set only when an existing stack is reused. While it is null or empty, ItemTitle falls back
    /// to the UI controls.
    /// </summary>
    private string itemTitle;
    private readonly IProjectProvider projectProvider;
    private readonly IReview review;
    private readonly IOnlineTargetContext context;
    private readonly IFileSystem fileSystem;
    /// <summary>
    /// Receives the file list and the output folder. Its Ok value is the package path that is
    /// handed to the upload as the zip file name.
    /// </summary>
    private readonly Func<IEnumerable<string>, string, Result<string>> packageFunc;
    private readonly Func<Image> thumbnailFunc;
    /// <summary>
    /// Receives the non-primary languages and the folder to write into, and returns the files it
    /// produced. On error, its exception message is used as a language name when the failure is
    /// recorded.
    /// </summary>
    private readonly Func<IEnumerable<ILanguage>, string, Result<IEnumerable<string>>> translationsFunc;
    /// <summary>
    /// Forwarded only to the single-language upload. The multi-language upload is given a fresh
    /// Progress&lt;int&gt; instead.
    /// </summary>
    private readonly IProgress<int> progress;
    /// <summary>
    /// Optional callback that ReportError invokes on every reported failure, even when no exception
    /// is attached.
    /// </summary>
    private readonly Action? errorAction;
    private readonly Serilog.ILogger logger;

    /// <summary>
    /// Resolves the title in this order: the reused stack's title, then the new-item text box when
    /// its radio button is checked, otherwise the selected existing item. In that last case a
    /// selected item must exist, because its Value is cast and dereferenced without a null check.
    /// </summary>
    private string ItemTitle =>
        !string.IsNullOrEmpty(this.itemTitle)
            ? this.itemTitle
            : this.context.NewReviewItem.RadioButton.Checked
                ? this.context.NewReviewItem.TextBox.Text
                : ((IReviewItemMeta)this.context.ExistingReviewItems.ComboBox.SelectedItem.Value).Title;

    public ReviewPublisher(IReview review,
                           IOnlineTargetContext context,
                           IFileSystem fileSystem,
                           Func<IEnumerable<string>, string, Result<string>> packageFunc,
                           Func<Image> thumbnailFunc,
                           Func<IEnumerable<ILanguage>, string, Result<IEnumerable<string>>> translationsFunc,
                           IProgress<int> progress,
                           IProjectProvider projectProvider,
                           Action? errorAction = null)
    {
        this.review = review;
        this.context = context;
        this.fileSystem = fileSystem;
        this.packageFunc = packageFunc;
        this.thumbnailFunc = thumbnailFunc;
        this.translationsFunc = translationsFunc;
        this.progress = progress;
        this.errorAction = errorAction;
        this.projectProvider = projectProvider;
        // The logger comes from the static container rather than the constructor, so the container
        // must be built before an instance is created.
        logger = Configuration.ContainerFactoryBase.Container.Resolve<Serilog.ILogger>().ForContext<ReviewPublisher>();
    }

    /// <summary>
    /// Publish the project for review using a <see cref="PublishArgs"/>
    /// </summary>
    /// <param name="publishArguments">The publish properties</param>
    /// <param name="reviewProjectId">The project to publish</param>
    /// <param name="cancellationToken">The cancellation token</param>
    public async Task<IDictionary<ILanguage, ReviewResponseArgs>?> PublishAsync(PublishArgs publishArguments,
                                                                                string reviewProjectId,
                                                                                CancellationToken cancellationToken)
    {
        // The tracing activity spans the whole publish, including both catch blocks, and ends when
        // the method returns.
        using var _ = logger.StartActivity("Publish Review project {ReviewProjectId}", reviewProjectId);
        try
        {
            var results = new Dictionary<ILanguage, Result<ReviewResponseArgs>>();
            using (var frm = new WaitCursor())
            {
                // Clears actions from any earlier publish, so a stale copy-link action is not
                // shown after a failure.
                publishArguments.Actions.Clear();

                // Resets the title so a stack title from an earlier publish cannot leak into
                // ItemTitle.
                itemTitle = null;
                // This check reads the static ProjectProvider.Current, not the injected
                // projectProvider. A null current project is treated as single-language.
                if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
                {
                    // 1. Create the Stack
                    Guid? stackId = null;
                    // A stack chosen by the caller is reused, and its title becomes the item title
                    // for the success message.
                    if(publishArguments.Stack is not null)
                    {
                        stackId = new Guid(publishArguments.Stack.Id);
                        itemTitle = publishArguments.Stack.Title;
                    }
                    else
                    {
                        // A new stack is keyed by the primary language name. Because itemTitle is
                        // null at this point, the stack is named from the UI through ItemTitle.
                        var stackResult = await this.CreateStackAsync(publishArguments.PrimaryLanguage.Name, reviewProjectId).ConfigureAwait(false);
                        if (!stackResult.HasError)
                        {
                            stackId = new Guid(stackResult.Ok.Id);
                        }
                        else
                        {
                            this.logger.Error(stackResult.Error, "Failed to create stack for Review project {ReviewProjectId}", reviewProjectId);
                            ReportError(stackResult.Error, publishArguments);
                            // Returns before Cancelled is set, so a stack failure leaves Cancelled
                            // at whatever value it held before.
                            publishArguments.Success = false;
                            return null;
                        }
                    }
                    // 2. Generate the translation files
                    var translationsOutput = Path.Combine(publishArguments.OutputFolder, "translations");
                    Directory.CreateDirectory(translationsOutput);
                    // The primary language is excluded because the packaged project itself carries
                    // it. The static Equals also copes with a null primary language.
                    var languages = publishArguments.Languages.Where(ci => !Equals(ci, publishArguments.PrimaryLanguage));
                    var translationsResult = translationsFunc(languages, translationsOutput);
                    if (!translationsResult.HasError)
                    {
                        // Appends the generated files to the caller's Files list, so the packaging
                        // step picks them up and the list stays longer after the call.
                        foreach (var file in translationsResult.Ok)
                        {
                            publishArguments.Files.Add(file);
                        }

                        // stackId is always set here, because the failing branch above has already
                        // returned.
                        var packagePublishResults = await PublishSinglePackageAsync(stackId.Value, reviewProjectId, publishArguments, cancellationToken).ConfigureAwait(false);
                        // On a null or failed result nothing is added to results. An empty results
                        // map then counts as a failure below.
                        if (packagePublishResults is not null && !packagePublishResults.HasError)
                        {
                            foreach (var variantResponse in packagePublishResults.Ok)
                            {
                                // Each variant response is keyed by its own locale. For example, a
                                // response with Locale "de-DE" is stored under new
                                // Language("de-DE").
                                var language = new Language(variantResponse.Locale);
                                results[language] = Result<ReviewResponseArgs>.Success(variantResponse);
                            }
                        }
                    }
                    else
                    {
                        // The exception message is used as the language name, and that language is
                        // recorded as failed.
                        var language = new Language(translationsResult.Error.Message);
                        results[language] = Result<ReviewResponseArgs>.Failure("Failed to generate translations for " + language.Name + "!");
                    }
                }
                else
                {
                    // Single Language Package
                    results[publishArguments.PrimaryLanguage ?? Language.Invariant] = await PublishAsync(publishArguments, reviewProjectId, progress, cancellationToken).ConfigureAwait(false);
                }
            }

            // A single failed or null entry fails the whole publish. For example, with three
            // languages and one error, no links are produced.
            var failed = results.Count == 0 || results.Values.Any(result => result == null || result.HasError);
            // Cancelled is recorded whether or not the publish succeeded.
            publishArguments.Cancelled = cancellationToken.IsCancellationRequested;
            publishArguments.Success = !failed;

            if (failed)
            {
                if (!cancellationToken.IsCancellationRequested)
                {
                    // When results is empty, error is null. ReportError then only invokes the
                    // callback, and FailureException is left unchanged.
                    var error = results.Values.FirstOrDefault(r => r?.HasError ?? false)?.Error;
                    this.logger.Error(error, "Failed to publish Review project {ReviewProjectId}", reviewProjectId);
                    ReportError(error, publishArguments);
                }
                return null!;
            }

            // Each URL is parsed with the Uri constructor. A malformed URL throws, which the
            // general catch logs and rethrows.
            var links = results.ToDictionary(result => result.Key, result => new Uri(result.Value.Ok.Url));

            var action = new Zaldaren.Design.Publish.Actions.CopyLinkAction
            {
                Name = Resources.CopyLink,
                Icon = new Bitmap(Zaldaren.Resources.StockResources.GetImage(Zaldaren.Resources.StockImages.Disconnected)),
                Links = links
            };

            publishArguments.Actions.Add(action);
            Result<ReviewResponseArgs>? response = null;
            // The item used for linking is looked up under the primary language first and then
            // under Language.Invariant.
            if (publishArguments.PrimaryLanguage != null)
            {
                results.TryGetValue(publishArguments.PrimaryLanguage, out response);
            }

            response ??= results.TryGetValue(Language.Invariant, out var fallback) ? fallback : null;

            // An item whose Id is null or empty is not linked to the project.
            var itemId = response?.Ok.Id;
            if (!string.IsNullOrEmpty(itemId))
            {
                projectProvider.Project.LinkReviewItem(itemId);
            }

            publishArguments.SuccessDescription = string.Format(Resources.WasPublishedToLandaraFormat, this.ItemTitle);

            // Only successful results reach this point, so reading Ok is valid for every entry.
            return results.ToDictionary(result => result.Key, result => result.Value.Ok);
        }
        catch (OperationCanceledException)
        {
            logger.Information("Operation canceled");
            publishArguments.Success = false;
            return null;
        }
        catch (Exception ex)
        {
            logger.Error(ex, "Review publish failed for project {ReviewProjectId}", reviewProjectId);
            publishArguments.Success = false;
            throw;
        }
    }

    /// <summary>
    /// Packages the files, writes a PNG thumbnail and uploads the package for the stack. Each
    /// failure is reported here and turned into null, so the caller only has to check for null or
    /// error.
    /// </summary>
    private async Task<Result<ReviewResponseArgs[]>?> PublishSinglePackageAsync(Guid stackId, string reviewProjId, PublishArgs publishArgs, CancellationToken cancellationToken = default)
    {
        var files = publishArgs.Files;
        var outputPath = publishArgs.OutputFolder;
        using var _ = logger.StartActivity("Package and publish single-package Review project {ReviewProjectId}", reviewProjId);
        try
        {
            Result<string> packageResult;
            var imageFormat = ImageFormat.Png;
            // ImageFormat.Png.ToString() gives "Png", so the temporary file gets a ".png"
            // extension.
            var thumbnailFilePath = PathHelper.GetTempFileName($".{imageFormat.ToString().ToLower(CultureInfo.InvariantCulture)}");
            using (var _1 = new WaitCursor())
            {
                this.logger.Information("packaging project to {OutputFolder} with {files}", outputPath, files);
                packageResult = packageFunc(files, outputPath);
                if (packageResult.HasError)
                {
                    this.logger.Error(packageResult.Error, "Failed to package Review project {ReviewProjectId} for stack {StackId}", reviewProjId, stackId);
                    ReportError(packageResult.Error, publishArgs);
                    return null;
                }

                // Checks for cancellation between the local steps. The exception is caught below
                // and becomes null.
                cancellationToken.ThrowIfCancellationRequested();

                this.logger.Information("saving thumbnail to {ThumbnailFilePath}", thumbnailFilePath);
                // FileMode.Create overwrites the temporary file. The image returned by
                // thumbnailFunc is disposed once it has been saved.
                using (var image = thumbnailFunc())
                using (var target = fileSystem.FileOpen(thumbnailFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    image.Save(target, imageFormat);
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            // try and upload
            this.logger.Information("publishing project");
            // A new Progress<int> is passed, so upload progress from this path reaches no caller.
            var result = await PublishSinglePackageAsync(stackId, reviewProjId, packageResult.Ok, thumbnailFilePath, new Progress<int>(), publishArgs, cancellationToken).ConfigureAwait(false);

            if (result.HasError)
            {
                // Errors that come from a cancelled upload are not reported to the user.
                if (!cancellationToken.IsCancellationRequested)
                {
                    this.logger.Error(result.Error, "Failed to publish single-package Review project {ReviewProjectId} in stack {StackId}", reviewProjId, stackId);
                    ReportError(result.Error, publishArgs);
                }
                return null;
            }
            return result;
        }
        catch (OperationCanceledException)
        {
            this.logger.Information("Operation canceled");
            return null;
        }
    }

    /// <summary>
    /// Uploads the packaged project with one source-language entry and one variant per other
    /// language. The new-item radio button decides between create and update.
    /// </summary>
    private async Task<Result<ReviewResponseArgs[]>> PublishSinglePackageAsync(Guid stackId, string reviewProjectId, string zipFileName, string thumbnailPath, IProgress<int> progress, PublishArgs publishArgs, CancellationToken cancellationToken)
    {
        var createNew = context.NewReviewItem.RadioButton.Checked;
        using var _ = logger.StartActivity("Upload single-package Review project {ReviewProjectId}", reviewProjectId);
        // PrimaryLanguage must be non-null here, because its Name is read directly.
        var sourceLanguageInfo = new SourceLanguageInfo
        {
            Locale = publishArgs.PrimaryLanguage.Name,
            Title = ProjectProvider.Current?.Title,
            ProjectId = new Guid(reviewProjectId)
        };

        // The variant query is lazy and runs when the review call enumerates it. Each variant's
        // title comes from GetTitleForLanguage(ci, true) on the current project.
        var variants = publishArgs.Languages.Where(ci => !ci.Equals(publishArgs.PrimaryLanguage)).Select(ci =>
        {
            var title = ((IProjectBase)ProjectProvider.Current).GetTitleForLanguage(ci, true);
            return new VariantInfo
            {
                LanguageCode = ci.Name,
                TranslationsPath = $"translations/{ci.Name}.json",
                Title = title,
                ProjectId = new Guid(reviewProjectId)
            };
        });

        if (createNew)
        {
            var result = await review.CreateSinglePackageAsync(zipFileName, thumbnailPath, stackId, sourceLanguageInfo, variants, progress, cancellationToken).ConfigureAwait(false);
            this.logger.Information("Result: {@res}", result);

            return result;
        }
        else
        {
            // The update call identifies the target by reviewProjectId and stackId. It does not
            // use the selected existing item.
            var result = await review.UpdateSinglePackageAsync(reviewProjectId, stackId, zipFileName, thumbnailPath, sourceLanguageInfo, variants, progress, cancellationToken).ConfigureAwait(false);
            this.logger.Information("Result: {@res}", result);
            return result;
        }
    }

    /// <summary>
    /// Stores the exception on the args only when one is given, then invokes the optional callback.
    /// </summary>
    private void ReportError(Exception? error, PublishArgs args)
    {
        if (error != null)
        {
            args.FailureException = error;  
        }
        
        this.errorAction?.Invoke();
    }

    /// <summary>
    /// Publishes the item.
    /// </summary>
    private async Task<Result<ReviewResponseArgs>?> PublishAsync(PublishArgs publishArguments, 
                                                              string reviewProjectId, 
                                                              IProgress<int> progress,
                                                                 CancellationToken cancellationToken)
    {
        var files = publishArguments.Files;
        var outputPath = publishArguments.OutputFolder;
        using var _ = logger.StartActivity("Package and publish Review project {ReviewProjectId}", reviewProjectId);
        try
        {
            Result<string> packageResult;
            var imageFormat = ImageFormat.Png;
            var thumbnailFilePath = PathHelper.GetTempFileName($".{imageFormat.ToString().ToLower(CultureInfo.InvariantCulture)}");
            using (var _1 = new WaitCursor())
            {
                this.logger.Information("packaging project to {OutputFolder} with {Files}", outputPath, files);
                packageResult = packageFunc(files, outputPath);
                if (packageResult.HasError)
                {
                    this.logger.Error(packageResult.Error, "Failed to package Review project {ReviewProjectId}", reviewProjectId);
                    ReportError(packageResult.Error, publishArguments);
                    return null;
                }

                cancellationToken.ThrowIfCancellationRequested();

                this.logger.Information("saving thumbnail to {ThumbnailFilePath}", thumbnailFilePath);
                using (var image = thumbnailFunc())
                using (var target = fileSystem.FileOpen(thumbnailFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    image.Save(target, imageFormat);
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            // try and upload
            this.logger.Information("publishing project");
            // Here the caller's progress reporter is passed through to the upload.
            var result = await PublishAsync(reviewProjectId, packageResult.Ok, thumbnailFilePath, progress, cancellationToken).ConfigureAwait(false);

            if (result.HasError)
            {
                if (!cancellationToken.IsCancellationRequested)
                {
                    this.logger.Error(result.Error, "Failed to publish Review project {ReviewProjectId}", reviewProjectId);
                    ReportError(result.Error, publishArguments);
                }
                return null;
            }
            return result;
        }
        catch (OperationCanceledException)
        {
            this.logger.Information("Operation canceled");
            return null;
        }
    }

    /// <summary>
    /// Creates or updates a single review item. Both branches take the title from ItemTitle.
    /// </summary>
    private async Task<Result<ReviewResponseArgs>> PublishAsync(string reviewProjectId, string zipFileName, string thumbnailPath, IProgress<int> progress, CancellationToken cancellationToken)
    {
        var createNew = context.NewReviewItem.RadioButton.Checked;
        // Read before branching. The update branch dereferences it, so an existing item must be
        // selected when the radio button is unchecked.
        var reviewItemMeta = context.ExistingReviewItems?.ComboBox?.SelectedItem?.Value as IReviewItemMeta;
        using var _ = logger.StartActivity("Upload Review project {ReviewProjectId}", reviewProjectId);
        if (createNew)
        {
            var result = await review.CreateAsync(this.ItemTitle, reviewProjectId, zipFileName, thumbnailPath, progress, cancellationToken).ConfigureAwait(false);
            this.logger.Information("result {@res}", result);

            return result;
        }
        else
        {
            var result = await review.UpdateAsync(this.ItemTitle, reviewItemMeta.Id, zipFileName, thumbnailPath, progress, cancellationToken).ConfigureAwait(false);
            this.logger.Information("Result {@res}", result);
            return result;
        }
    }

    /// <summary>
    /// Creates a stack for the given source culture, named with ItemTitle. No cancellation token is
    /// passed, so this call cannot be cancelled.
    /// </summary>
    private async Task<Result<ReviewStackResponseArgs>> CreateStackAsync(string sourceCulture, string reviewProjectId)
    {
        using var _ = logger.StartActivity("CreateStackAsync {ReviewProjectId}", reviewProjectId);
        var result = await review.CreateStackAsync(sourceCulture, reviewProjectId, this.ItemTitle).ConfigureAwait(false);
        this.logger.Information("Result {@res}", result);

        return result;
    }
}
