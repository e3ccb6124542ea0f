using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Progress;
using Zaldaren.Threading;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.ThreeSixty.Model;
using IContainer = Autofac.IContainer;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

/// <summary>
/// The Review 360 publish target. The publish dialog's Review page (View/Target) reads its state
/// through IFactory: InitializeAsync builds the page's view models for the project and checks the
/// Review service; the page then shows the online controls when it is reachable, and otherwise the
/// error for the status with a "Try again" button that checks once more.
/// </summary>
public class ReviewTargetContext : TargetContext, IFactory, IDisposable
{
    private IContainer container;
    private IConnection connection;
    private JoinableTaskFactory joinableTaskFactory;
    private ITargetContext targetContext;
    private IConnectionStatusButton connectionStatusButton;

    public event EventHandler Updated;

    // Made with the target: the publish dialog's Review page reads it when the page is made,
    // before InitializeAsync runs.
    public ReviewTargetContext() => connectionStatusButton = new ConnectionStatusButton(CheckStatusAsync);

    ITargetContext IFactory.TargetContext => targetContext ?? new DisconnectedTargetContext();

    IConnectionStatusButton IFactory.ConnectionStatusButton => connectionStatusButton;

    /// <summary>Set by InitializeAsync; the project the review item is published from.</summary>
    public IProjectProvider ProjectProvider { get; private set; }

    /// <summary>Set by InitializeAsync; lists and publishes the account's review items.</summary>
    public IReviewItemFactory ReviewItemFactory { get; private set; }

    public async Task InitializeAsync(IProjectMetadata projectMetadata, PublishTargets publishTargets, IReviewItemFactory reviewItemFactory,
        IConnection connection, JoinableTaskFactory joinableTaskFactory, IProjectProvider projectProvider)
    {
        ProjectMetadata ??= projectMetadata;
        PublishTargets ??= publishTargets;
        ReviewItemFactory = reviewItemFactory;
        ProjectProvider = projectProvider;
        this.connection = connection;
        this.joinableTaskFactory = joinableTaskFactory;

        container?.Dispose();
        container = ContainerFactory.Create(ProjectMetadata, publishTargets, reviewItemFactory);
        await CheckStatusAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Asks the Review service for its status, synchronizes the review items when it is reachable,
    /// and picks the page's view model for the status.
    /// </summary>
    private async Task CheckStatusAsync()
    {
        var status = connection == null
            ? ConnectionStatus.Disconnected
            : await connection.CheckReviewStatusAsync().ConfigureAwait(false);

        if (status == ConnectionStatus.Connected && ReviewItemFactory != null)
        {
            await ReviewItemFactory.SynchronizeAsync().ConfigureAwait(false);
        }

        targetContext = container.ResolveKeyed<ITargetContext>(status);
        Updated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Uploads the written folder, zipped with the project's thumbnail, as the review item the
    /// online page names; the publish fails when the upload does.
    /// </summary>
    protected override bool PerformPostProcessing(IProgressProvider<PublishProgressSectionId> progressProvider, bwContent content, PublishArgs args)
    {
        args.OutputFolder = GetFolderName(string.IsNullOrWhiteSpace(args.OutputFolder) ? Folder : args.OutputFolder);
        var publisher = new ReviewPublisher(Configuration.ContainerFactoryBase.Container.Resolve<IReview>(), targetContext as IOnlineTargetContext,
            Configuration.Instances.FileSystem, Package, () => Project.GetPrimaryLanguageThumbnail(Project.ProjectFile.ThumbnailSizePixels),
            WriteTranslations, new Progress<int>(), ProjectProvider);
        return joinableTaskFactory.Run(() => publisher.PublishAsync(args, Project.ReviewProjectId, CancellationToken.None)) != null;
    }

    /// <summary>
    /// The translations of each language but the primary one, as &lt;language&gt;.json in the folder.
    /// </summary>
    private Result<IEnumerable<string>> WriteTranslations(IEnumerable<ILanguage> languages, string folder)
    {
        var files = new List<string>();
        foreach (var language in languages)
        {
            var settings = PublishSetting.FromXml("<root></root>", string.Empty);
            settings.Language = language;
            settings.PrimaryLanguage = Project.Languages.PrimaryLanguage;
            var writer = PlayerWriter.Create(PathHelper.GetTempPath(), new PlayerWriterSettings(new List<string>(), ContentName)
            {
                Parts = PlayerParts.Base,
                PublishType = PlayerWriterType.Review,
                IncludeTranslationFiles = true,
                PublishSettingsOverride = new PlayerPublishSettings(settings, string.Empty, Project.Title)
            });
            writer.ContentProvider = Project;
            var translations = Configuration.ContainerFactoryBase.Container.Resolve<ITranslationsJsonBuilder>().Build(writer, Project, language);
            TranslationsJsonWriter.WriteJson(translations, Configuration.Instances.FileSystem, new CamelCaseJsonConvertSerializer(), folder, language.Name, files.Add);
        }

        return Result<IEnumerable<string>>.Success(files);
    }

    private Result<string> Package(IEnumerable<string> files, string folder)
    {
        var zipFile = PathHelper.GetTempFileName(".zip");
        container.Resolve<ICrossPlatformZipFileCreator>().CreateFromFiles(folder, files, zipFile);
        return Result<string>.Success(zipFile);
    }

    /// <summary>
    /// Dismisses the review page's callout (shown while the online page is the current one).
    /// </summary>
    public void DismissReviewBackupsCallout() => (targetContext as IOnlineTargetContext)?.DismissBetaCallout();

    public void Dispose()
    {
        container?.Dispose();
        container = null;
    }
}
