/*
 * Describes the preferences page: settable toggles and a language choice, read-only visibilities
 * and labels, Shown and Hidden events, and the calls that show, hide, save or cancel it. SaveAsync
 * is asynchronous and returns a Boolean, while Cancel returns nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IPreferencesPage
{
    event EventHandler? Shown;

    event EventHandler? Hidden;

    string Version { get; }

    ICommand ViewVersionInformation { get; }

    bool IsAutomaticUpdatesEnabled { get; set; }
    bool IsStorylineAutomaticUpdatesEnabled { get; set; }

    Visibility UpdateSettingsVisibility { get; }

    Visibility StorylineAutomaticUpdatesVisibility { get; }

    bool IsNotificationEnabled { get; set; }

    bool AreAnalyticsEnabled { get; set; }

    bool Is32BitShown { get; set; }

    IEnumerable<string> Languages { get; }

    string SelectedLanguage { get; set; }

    Design.ViewModel.ILabel RestartRequiredLabel { get; }

    /// <summary>
    /// The proxy settings carry their own Load, Save, clear and validation calls, which are
    /// declared in IProxySettings.
    /// </summary>
    IProxySettings ProxySettings { get; }

    bool IsInPlace32To64Enabled { get; }

    void Show();

    void Hide();

    Task<bool> SaveAsync();

    void Cancel();

    void OpenPreferencesHelp();
}
