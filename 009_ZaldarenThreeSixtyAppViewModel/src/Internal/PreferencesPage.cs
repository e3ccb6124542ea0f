using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using ProductFamily = Zaldaren.Model.ProductFamily;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The preferences page. Show reads the settings into the page's fields; the user edits the
/// fields; SaveAsync writes them (the proxy first, which may refuse) and Cancel drops them. A
/// changed language or 32-bit choice takes effect at the next start, so the restart label shows.
/// The update settings are offered only while in-app updates are on.
/// </summary>
internal sealed class PreferencesPage : NotifyPropertyChangedSource, IPreferencesPage
{
    private const string AnalyticsEnabledSettingName = "AnalyticsEnabled";
    private const string LanguageSettingName = "UILanguage";

    private readonly IAutomaticUpdatesSetting automaticUpdatesSetting;
    private readonly IStorylineAutomaticUpdatesSetting storylineAutomaticUpdatesSetting;
    private readonly global::Zaldaren.ThreeSixty.Design.ViewModel.INotificationSetting notificationSetting;
    private readonly IIs32BitEnabledSetting is32BitEnabledSetting;
    private readonly IThreeSixtyDeploymentSettings deploymentSettings;
    private readonly Zaldaren.Configuration.ISettings settings;
    private readonly IUrlHandler urlHandler;
    private readonly IInProductContent inProductContent;
    private readonly RestartRequiredLabel restartRequiredLabel = new RestartRequiredLabel();
    private bool isAutomaticUpdatesEnabled;
    private bool isStorylineAutomaticUpdatesEnabled;
    private bool isNotificationEnabled;
    private bool areAnalyticsEnabled;
    private bool is32BitShown;
    private string selectedLanguage;

    public PreferencesPage(IAutomaticUpdatesSetting automaticUpdatesSetting, IStorylineAutomaticUpdatesSetting storylineAutomaticUpdatesSetting,
        global::Zaldaren.ThreeSixty.Design.ViewModel.INotificationSetting notificationSetting, IIs32BitEnabledSetting is32BitEnabledSetting, IThreeSixtyDeploymentSettings deploymentSettings,
        Zaldaren.Configuration.ISettings settings, IProxySettings proxySettings, IUrlHandler urlHandler, IUrls urls, IInProductContent inProductContent)
    {
        this.automaticUpdatesSetting = automaticUpdatesSetting;
        this.storylineAutomaticUpdatesSetting = storylineAutomaticUpdatesSetting;
        this.notificationSetting = notificationSetting;
        this.is32BitEnabledSetting = is32BitEnabledSetting;
        this.deploymentSettings = deploymentSettings;
        this.settings = settings;
        this.urlHandler = urlHandler;
        this.inProductContent = inProductContent;
        ProxySettings = proxySettings;
        ViewVersionInformation = new WhatsNewCommand(urlHandler, urls, ProductFamily.DesktopApp);
        Load();
    }

    public event EventHandler? Shown;
    public event EventHandler? Hidden;

    public string Version => AssemblyEx.GetEntryAssembly().GetName().Version.ToString();
    public ICommand ViewVersionInformation { get; }
    public bool IsAutomaticUpdatesEnabled { get => isAutomaticUpdatesEnabled; set => SetField(ref isAutomaticUpdatesEnabled, value); }
    public bool IsStorylineAutomaticUpdatesEnabled { get => isStorylineAutomaticUpdatesEnabled; set => SetField(ref isStorylineAutomaticUpdatesEnabled, value); }
    public Visibility UpdateSettingsVisibility => deploymentSettings.AreInAppUpdatesEnabled ? Visibility.Visible : Visibility.Collapsed;
    public Visibility StorylineAutomaticUpdatesVisibility => UpdateSettingsVisibility;
    public bool IsNotificationEnabled { get => isNotificationEnabled; set => SetField(ref isNotificationEnabled, value); }
    public bool AreAnalyticsEnabled { get => areAnalyticsEnabled; set => SetField(ref areAnalyticsEnabled, value); }
    public bool Is32BitShown { get => is32BitShown; set => SetField(ref is32BitShown, value); }
    public IEnumerable<string> Languages => new[] { CultureInfo.CurrentUICulture.Name, CultureInfo.InstalledUICulture.Name };
    public string SelectedLanguage { get => selectedLanguage; set => SetField(ref selectedLanguage, value); }
    public Design.ViewModel.ILabel RestartRequiredLabel => restartRequiredLabel;
    public IProxySettings ProxySettings { get; }
    public bool IsInPlace32To64Enabled => !is32BitEnabledSetting.Is32BitEnabled;

    public void Show()
    {
        Load();
        Shown?.Invoke(this, EventArgs.Empty);
    }

    public void Hide() => Hidden?.Invoke(this, EventArgs.Empty);

    public Task<bool> SaveAsync()
    {
        if (!ProxySettings.Save())
        {
            return Task.FromResult(false);
        }

        if (Is32BitShown != is32BitEnabledSetting.Is32BitEnabled || SelectedLanguage != (string)settings.Read(LanguageSettingName, CultureInfo.CurrentUICulture.Name))
        {
            restartRequiredLabel.Show();
        }

        automaticUpdatesSetting.IsAutomaticUpdatesEnabled = IsAutomaticUpdatesEnabled;
        storylineAutomaticUpdatesSetting.IsStorylineAutomaticUpdatesEnabled = IsStorylineAutomaticUpdatesEnabled;
        notificationSetting.IsNotificationEnabled = IsNotificationEnabled;
        is32BitEnabledSetting.Is32BitEnabled = Is32BitShown;
        settings.Write(AnalyticsEnabledSettingName, AreAnalyticsEnabled);
        settings.Write(LanguageSettingName, SelectedLanguage);
        return Task.FromResult(true);
    }

    public void Cancel()
    {
        Load();
        Hide();
    }

    public void OpenPreferencesHelp() => urlHandler.Open(new Uri(inProductContent.GetUrl(InProductContentId.AppProxyHelp)));

    private void Load()
    {
        IsAutomaticUpdatesEnabled = automaticUpdatesSetting.IsAutomaticUpdatesEnabled;
        IsStorylineAutomaticUpdatesEnabled = storylineAutomaticUpdatesSetting.IsStorylineAutomaticUpdatesEnabled;
        IsNotificationEnabled = notificationSetting.IsNotificationEnabled;
        Is32BitShown = is32BitEnabledSetting.Is32BitEnabled;
        AreAnalyticsEnabled = Convert.ToBoolean(settings.Read(AnalyticsEnabledSettingName, true));
        SelectedLanguage = (string)settings.Read(LanguageSettingName, CultureInfo.CurrentUICulture.Name);
        ProxySettings.Load();
    }
}
