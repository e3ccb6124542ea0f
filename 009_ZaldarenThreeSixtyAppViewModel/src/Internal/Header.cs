/*
 * View model for the window header, exposing the profile, the menu items, the header visibility
 * and a staging badge. The badge follows the UseStage flag of each network environment that the
 * observable emits. Dispose ends that subscription.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Windows;
using Configuration;
using Design.ViewModel;

sealed class Header : NotifyPropertyChangedSource, IHeader
{
    public Header(IProfile profile, IObservable<INetworkEnvironment> networkEnvironmentSettingsObservable,
        IHeaderMenuItems menuItems)
    {
        Profile = profile;
        MenuItems = menuItems;
        // Only set here, since the setter is private.
        Visibility = Visibility.Visible;
        // Every emitted setting updates the flag and raises a change for StagingBadgeVisibility,
        // even when the flag is unchanged.
        networkEnvironmentSettingsSubscription =
            networkEnvironmentSettingsObservable.Subscribe((INetworkEnvironment settings) => {
                useStage = settings.UseStage;
                NotifyPropertyChanged(nameof(StagingBadgeVisibility));
            });
    }

    Visibility visibility;

    public Visibility Visibility {
        get => visibility;
        private set {
            if (visibility == value) {
                return;
            }

            visibility = value;
            NotifyPropertyChanged();
        }
    }

    public Visibility StagingBadgeVisibility {
        get {
            // Collapsed until a setting with UseStage true arrives.
            if (!useStage) {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }
    }

    public IProfile Profile { get; }
    public IMenuItems MenuItems { get; }

    public void Dispose()
    {
        networkEnvironmentSettingsSubscription.Dispose();
    }

    bool useStage;
    readonly IDisposable networkEnvironmentSettingsSubscription;
}
