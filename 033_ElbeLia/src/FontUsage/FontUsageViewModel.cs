using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;

namespace ElbeLia.FontUsage
{
    using Resources = ElbeLia.Properties.Resources;
    using ICommand = System.Windows.Input.ICommand;

    /// <summary>
    /// The find-and-replace-fonts dialog of one request: loads the project's font usages in the
    /// background, shows them grouped by font, and replaces fonts through the project's undo history.
    /// A rebuild after a replace or a refresh keeps the groups that were open and the fonts picked.
    /// </summary>
    internal sealed class FontUsageViewModel : NotifyPropertyChangedSource, IFontUsageActions
    {
        private readonly FontReplaceDialogRequest request;
        private readonly IFontUsageLoadService loadService;
        private readonly IFontUsageFontListService fontListService;
        private readonly IFontUsageReplacer replacer;
        private readonly IFontUsageAnalytics analytics;
        private readonly FontUsageViewModelBuilder builder;
        private readonly IProjectNavigator projectNavigator;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly FontUsageReplacementSelectionCache selectionCache = new FontUsageReplacementSelectionCache();
        private string summary;
        private bool isLoading;

        public FontUsageViewModel(
            FontReplaceDialogRequest request,
            IFontUsageLoadService loadService,
            IFontUsageFontListService fontListService,
            IFontUsageReplacer replacer,
            IFontUsageAnalytics analytics,
            FontUsageViewModelBuilder builder,
            IProjectNavigator projectNavigator,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.request = request;
            this.loadService = loadService;
            this.fontListService = fontListService;
            this.replacer = replacer;
            this.analytics = analytics;
            this.builder = builder;
            this.projectNavigator = projectNavigator;
            this.joinableTaskFactory = joinableTaskFactory;
            RefreshCommand = new AsyncCommand(() => LoadAsync(forceRefresh: true, CancellationToken.None));
        }

        public ObservableCollection<FontGroupViewModel> FontGroups { get; private set; } = [];

        public string Summary
        {
            get => summary;
            private set => SetField(ref summary, value, nameof(Summary));
        }

        public bool IsLoading
        {
            get => isLoading;
            private set => SetField(ref isLoading, value, nameof(IsLoading));
        }

        public ICommand RefreshCommand { get; }

        /// <summary>
        /// Loads the usages (from the load service's cache unless forced) and rebuilds the groups on
        /// the main thread. A failure is reported and shown; the groups stay as they were.
        /// </summary>
        public async Task LoadAsync(bool forceRefresh, CancellationToken cancellationToken)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
            IsLoading = true;
            try
            {
                await fontListService.EnsureLoadedAsync(cancellationToken).ConfigureAwait(false);
                var usages = await loadService.LoadAsync(request.Project, cancellationToken, forceRefresh).ConfigureAwait(false);
                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

                selectionCache.CaptureFrom(FontGroups);
                var snapshot = FontUsageUiSnapshot.Capture(FontGroups);
                selectionCache.PruneTo(usages);

                var load = builder.Prepare(this, usages);
                var fontGroups = builder.CreateFontGroupViewModels(this, load);
                FontUsageUiSnapshot.Restore(fontGroups, snapshot);
                selectionCache.RestoreTo(fontGroups);

                FontGroups = fontGroups;
                NotifyPropertyChanged(nameof(FontGroups));
                Summary = load.Summary;
            }
            catch (Exception exception) when (exception is not OperationCanceledException)
            {
                FontUsageFailureHandler.Report(exception, nameof(LoadAsync));
                FontUsageFailureHandler.ShowError(Resources.FontUsageLoadFailed);
            }
            finally
            {
                await joinableTaskFactory.SwitchToMainThreadAsync();
                IsLoading = false;
            }
        }

        public bool CanReplace(string sourceFont, string destinationFont) =>
            !string.IsNullOrWhiteSpace(destinationFont) && !string.Equals(sourceFont, destinationFont, StringComparison.OrdinalIgnoreCase);

        public ICollectionView CreateAvailableFonts(Zaldaren.Drawing.Theme.IThemeFonts themeFonts, bool omitThemeFamilyNames) =>
            FontUsageFontListBuilder.CreateGroupedView(fontListService.FontNames, themeFonts, omitThemeFamilyNames);

        public bool IsFontMissing(string fontName) => !Zaldaren.Drawing.Text.Fonts.IsInstalled(ThemeFontNames.CreateFontNameWithoutTheme(fontName));

        public void NavigateToUsage(FontUsage usage) => usage.Navigate(projectNavigator);

        public Task ReplaceAllAsync(string sourceFont, string destinationFont, int usageCount)
        {
            analytics.TrackReplaceAllStarted(usageCount);
            return ReplaceAsync(nameof(ReplaceAllAsync),
                () => replacer.ReplaceAll(request.Project, sourceFont, destinationFont, request.Project.UndoManager));
        }

        public Task ReplaceUsageAsync(FontUsage usage, string destinationFont)
        {
            analytics.TrackReplaceUsageStarted(usage);
            return ReplaceAsync(nameof(ReplaceUsageAsync),
                () => replacer.ReplaceUsage(usage, request.FontSource, request.Project, usage.FontName, destinationFont, request.Project.UndoManager));
        }

        public string GetPendingItemReplacementFont(FontUsage usage) => selectionCache.GetItemSelection(usage);

        /// <summary>
        /// Replaces on the main thread, redraws the stage, then reloads the usages, which have changed.
        /// </summary>
        private async Task ReplaceAsync(string operation, Action replace)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync();
            try
            {
                replace();
                new Zaldaren.Design.Internal.ProjectInvalidator(request.Project, request.Stage).Invalidate();
            }
            catch (Exception exception)
            {
                FontUsageFailureHandler.Report(exception, operation);
                FontUsageFailureHandler.ShowError(Resources.FontUsageReplaceFailed);
                return;
            }

            loadService.Invalidate(request.Project);
            await LoadAsync(forceRefresh: true, CancellationToken.None);
        }
    }
}
