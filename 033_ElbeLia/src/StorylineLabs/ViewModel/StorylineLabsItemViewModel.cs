/*
 * View model for one early access feature row. It reads the feature flag once at construction as
 * the stored setting, then lets the user flip IsEnabled freely. A restart is reported as pending
 * whenever the toggle differs from that stored setting. Flipping the toggle raises ToggleChanged,
 * and the info and restart commands only raise events for the owning list to handle. ToggleFeature
 * writes the current toggle to the flag service and logs the direction. It records an analytics
 * event whether the write succeeds or throws.
 */
using Zaldaren.Configuration;
using ElbeLia.Shared;
using Zaldaren.Wpf;

using Serilog;

using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using ElbeLia.Properties;
using Zaldaren;
using Instances = Zaldaren.Instances;

namespace ElbeLia.StorylineLabs.ViewModel;

public sealed class StorylineLabsItemViewModel : NotifyPropertyChangedSource
{
    public event EventHandler ToggleChanged;
    public event EventHandler RestartPerformed;
    public event EventHandler DialogRequested;
    private bool isEnabled;
    /// <summary>
    /// Captured once at construction and never reassigned, so NeedsRestart always compares against
    /// the state at load time.
    /// </summary>
    private readonly bool registrySetting;
    public ImageSource LabIcon { get; }
    public string RestartText => Zaldaren.Design.Properties.Resources.RestartDialogTitle;
    public string CloseText => Resources.Close;
    public string RestartRequiredToEnableDisable => IsEnabled ? Resources.StorylineLabsRestartToEnable : Resources.StorylineLabsRestartToDisable;
    public string RestartToEnableDisableDialogText => IsEnabled ? Resources.StorylineLabsDialogRestartToEnable : Resources.StorylineLabsDialogRestartToDisable;
    private readonly EarlyAccessFeatureWrapper featureWrapper;
    private readonly IFeatureFlagService featureFlagService;
    private readonly ILogger logger;
    public IFeature Feature => featureWrapper.Feature;
    public EarlyAccessFeatureMetadata Metadata => featureWrapper.Metadata;
    public string Name => Metadata.Name;
    public string Description => Metadata.ShortDescription;
    /// <summary>
    /// Falls back to the short description when the long one is null.
    /// </summary>
    public string LongDescription => Metadata.LongDescription ?? Description;
    public InProductContentId LearnMoreId => Metadata.LearnMoreId;
    /// <summary>
    /// Null when the feature has no associated flag.
    /// </summary>
    public IFeatureFlag<IMutability> FeatureFlag => (IFeatureFlag<IMutability>)Feature.AssociatedFlag;
    /// <summary>
    /// Example: stored true and toggled off gives true != false, so a restart is pending. Toggling
    /// back on clears it.
    /// </summary>
    public bool NeedsRestart => IsEnabled != registrySetting;
    public bool IsEnabled
    {
        get => isEnabled;
        set
        {
            // Notifications and ToggleChanged fire only when SetField reports a real change, so
            // setting the same value again is silent.
            if (SetField(ref isEnabled, value))
            {
                NotifyPropertyChanged();
                NotifyPropertiesChanged(nameof(NeedsRestart), nameof(RestartRequiredToEnableDisable), nameof(RestartToEnableDisableDialogText));
                ToggleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
    public ICommand ShowMoreInfoCommand { get; }

    public ICommand RestartCommand { get; }

    public StorylineLabsItemViewModel(EarlyAccessFeatureWrapper featureWrapper, IFeatureFlagService featureFlagService, ILogger logger)
    {
        this.featureWrapper = featureWrapper;
        this.featureFlagService = featureFlagService;
        this.logger = logger;
        // A feature without a flag counts as disabled.
        registrySetting = FeatureFlag != null && featureFlagService.IsEnabled(FeatureFlag);
        // No handlers can be attached yet, so setting the initial value raises ToggleChanged to no
        // one.
        IsEnabled = registrySetting;
        LabIcon = Zaldaren.Wpf.Extensions.ToBitmapImage(SR.GetSharedImage(SharedImages.Lab));
        ShowMoreInfoCommand = new Command(ShowMoreInfo);
        RestartCommand = new Command(Restart);
    }

    public void ToggleFeature()
    {
        var toggleDirection = IsEnabled ? "Enabling" : "Disabling";
        try
        {
            logger.Information("{toggleDirection} the {feature} early access feature.", toggleDirection, Feature.FeatureName);
            // Writes the current toggle value, not the stored setting.
            featureFlagService.SetEnabled(FeatureFlag, IsEnabled, true);
        }
        catch (Exception ex)
        {
            logger.Error(ex, "Exception occurred while {toggleDirection} the {feature} early access feature in Storyline Labs.", toggleDirection, Feature.FeatureName);
            // Rethrown so the list records this item as failed, while the finally block still
            // tracks analytics.
            throw;
        }
        finally
        {
            TrackFeatureTogglingAnalytics();
        }
    }

    private void ShowMoreInfo()
    {
        DialogRequested?.Invoke(this, EventArgs.Empty);
    }

    private void Restart()
    {
        RestartPerformed?.Invoke(this, EventArgs.Empty);
    }

    private void TrackFeatureTogglingAnalytics()
    {
        var dictionary = new Dictionary<string, object>()
        {
            { "storyline-labs-feature-name", Name },
            { "storyline-labs-feature-is-enabling", IsEnabled },
        };
        // Sends the feature name and the toggle value that was applied.
        Instances.Analytics.Track("storyline-labs-feature-toggled", dictionary);
    }
}
