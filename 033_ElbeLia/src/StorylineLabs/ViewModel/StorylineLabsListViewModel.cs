/*
 * View model for the Labs popup list. At construction it builds one item view model for each
 * provided feature and subscribes to each item's toggle, info and restart events. Toggles refresh
 * restart-button visibility and are forwarded so the view can resize. An info request closes the
 * popup and then opens that item's dialog. A restart, from the list button or an item dialog,
 * first closes the popup and saves. It then writes every pending toggle, shows any failures in one
 * error box, and restarts. Dispose detaches the item handlers.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using ElbeLia.Properties;
using Zaldaren.Wpf;

using Serilog;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace ElbeLia.StorylineLabs.ViewModel;

public sealed class StorylineLabsListViewModel : NotifyPropertyChangedSource, IDisposable
{
    public event EventHandler ToggleChanged;
    public event EventHandler RequestClose;
    public string RestartStorylineLabsButtonText => Resources.StorylineLabsRestartButtonText;
    public IReadOnlyCollection<StorylineLabsItemViewModel> StorylineLabFeatures { get; }
    public ICommand RestartStorylineCommand { get; }
    /// <summary>
    /// True when at least one item's toggle differs from its stored setting.
    /// </summary>
    public bool RestartButtonVisibility => StorylineLabFeatures.Any(feature => feature.NeedsRestart);
    private readonly IFeatureFlagService featureFlagService;
    private readonly IEarlyAccessFeatureProvider provider;
    private readonly IApplicationRestarter restarter;
    private readonly IStorylineLabsDialogService dialogService;
    private readonly ILogger logger;

    public StorylineLabsListViewModel(IFeatureFlagService featureFlagService, IEarlyAccessFeatureProvider provider, IApplicationRestarter restarter, IStorylineLabsDialogService dialogService, ILogger logger)
    {
        this.featureFlagService = featureFlagService;
        this.provider = provider;
        this.restarter = restarter;
        this.dialogService = dialogService;
        this.logger = logger;
        RestartStorylineCommand = new Command(RestartStoryline);
        StorylineLabFeatures = LoadEarlyAccessFeatures();
        // Raised inside the constructor, before any outside listener can have subscribed.
        OnPropertyChanged(nameof(StorylineLabFeatures));
    }

    private IReadOnlyCollection<StorylineLabsItemViewModel> LoadEarlyAccessFeatures()
    {
        var features = provider.GetEarlyAccessFeatures();
        var featureViewModels = new List<StorylineLabsItemViewModel>();
        foreach (var feature in features)
        {
            var featureViewModel = new StorylineLabsItemViewModel(feature, featureFlagService, logger);
            featureViewModel.ToggleChanged += FeatureToggle_ToggleChanged;
            featureViewModel.DialogRequested += FeatureToggle_DialogRequested;
            featureViewModel.RestartPerformed += FeatureDialog_RestartPerformed;
            featureViewModels.Add(featureViewModel);
        }
        return featureViewModels.AsReadOnly();
    }

    private void FeatureToggle_ToggleChanged(object sender, EventArgs e)
    {
        NotifyPropertyChanged(nameof(RestartButtonVisibility));
        ToggleChanged?.Invoke(this, EventArgs.Empty);
    }

    private void FeatureToggle_DialogRequested(object sender, EventArgs e)
    {
        // Senders other than an item view model are ignored.
        if (sender is not StorylineLabsItemViewModel viewModel)
        {
            return;
        }
        RequestClose?.Invoke(this, EventArgs.Empty);
        dialogService.ShowFeatureDialog(viewModel);
    }

    private void FeatureDialog_RestartPerformed(object? sender, EventArgs e)
    {
        RestartStoryline();
    }

    private void RestartStoryline()
    {
        RequestClose?.Invoke(this, EventArgs.Empty);
        // If saving returns false, the restart stops here and no flags are written, though the
        // popup is already closed.
        if (!restarter.Save())
        {
            return;
        }
        // Flags are written only after a successful save and just before the restart.
        ToggleFeatureFlags();
        restarter.Restart();
    }

    private void ToggleFeatureFlags()
    {
        logger.Information("Starting toggling of Storyline Labs early access features.");
        var failViewModels = new List<StorylineLabsItemViewModel>();
        foreach (var viewModel in StorylineLabFeatures)
        {
            // Only items whose toggle differs from the stored setting are written.
            if (viewModel.NeedsRestart)
            {
                try
                {
                    viewModel.ToggleFeature();
                }
                catch (Exception)
                {
                    // One failure does not stop the rest. The item has already logged the error
                    // and is collected here for the message.
                    failViewModels.Add(viewModel);
                }
            }
        }
        if (failViewModels.Any())
        {
            // Shows the error text, a blank line, then one failed name per line. The restart still
            // follows once the box is dismissed.
            Zaldaren.Windows.Forms.MessageBoxEx.ShowError(Resources.StorylineLabsErrorMessage + Environment.NewLine + Environment.NewLine + ConstructFailureList(failViewModels));
        }
    }

    private static string ConstructFailureList(List<StorylineLabsItemViewModel> failedViewModels)
    {
        var failList = new StringBuilder();
        foreach (var failedViewModel in failedViewModels)
        {
            // AppendLine ends every name, the last one included, with a newline.
            failList.AppendLine(failedViewModel.Name);
        }
        return failList.ToString();
    }

    public void Dispose()
    {
        // Prevent memory leak and clean up exposing of event
        foreach (var viewModel in StorylineLabFeatures)
        {
            // Only item subscriptions are removed here. The view detaches its own RequestClose and
            // ToggleChanged handlers when it closes.
            viewModel.ToggleChanged -= FeatureToggle_ToggleChanged;
            viewModel.DialogRequested -= FeatureToggle_DialogRequested;
            viewModel.RestartPerformed -= FeatureDialog_RestartPerformed;
        }
    }
}
