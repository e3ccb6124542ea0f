/*
 * A marquee that urges the user to update. It warns on 32-bit Windows, warns when the desktop app
 * is deprecated or soon obsolete, and otherwise announces available updates, with a learn-more
 * button and an optional snooze menu. Product changes, ProductUpdated messages and new
 * obsolescence values run a full Update of visibility, text and snooze menu. The snooze and
 * automatic-updates settings only run visibility again. Dispose detaches every subscription and
 * also disposes the learn-more button.
 */
using System;
using System.Windows;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Doubles;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System.Linq;
using System.Reactive.Linq;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class UpdateMarquee : Marquee, IUpdateMarquee
    {
        /// <summary>
        /// Not readonly, because it holds the latest value from the obsolescence observable. It
        /// stays null until the observable emits, and the checks below compare with true, so null
        /// counts as neither deprecated nor obsolete soon.
        /// </summary>
        private IDesktopAppObsolescenceStatus desktopAppObsolescenceStatus;
        private readonly ISnoozeUpdatesMenuItems snoozeUpdatesMenuItems;
        private readonly IOutOfDateProducts outOfDateProducts;
        private readonly global::Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates;
        private readonly ILatestDesktopProduct latestDesktopProduct;
        private readonly IDesktopAppObsoleteLearnMoreButton learnMoreButton;
        private readonly IAutomaticUpdatesSetting automaticUpdatesSetting;
        private readonly ICheckForUpdates checkForUpdates;
        private readonly IEnvironment environment;
        private readonly IDisposable desktopAppObsolescenceSubscription;
        private readonly IProducts products;
        private readonly IDisposable productUpdatedSubscription;

        public UpdateMarquee(IUpdateMarqueeButton updateMarqueeButton,
            ISnoozeUpdatesMenuItems snoozeUpdatesMenuItems,
            IProducts products,
            IOutOfDateProducts outOfDateProducts,
            global::Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates,
            ILatestDesktopProduct latestDesktopProduct,
            IMessageDispatcher messageDispatcher,
            IDesktopAppObsoleteLearnMoreButton learnMoreButton,
            IAutomaticUpdatesSetting automaticUpdatesSetting,
            ICheckForUpdates checkForUpdates,
            IObservable<IDesktopAppObsolescenceStatus> desktopAppObsolescenceObservable,
            IEnvironment environment)
        {
            this.snoozeUpdatesMenuItems = snoozeUpdatesMenuItems;
            this.outOfDateProducts = outOfDateProducts;
            this.snoozeProductUpdates = snoozeProductUpdates;
            this.latestDesktopProduct = latestDesktopProduct;
            this.learnMoreButton = learnMoreButton;
            this.automaticUpdatesSetting = automaticUpdatesSetting;
            this.checkForUpdates = checkForUpdates;
            this.environment = environment;
            this.products = products;
            
            desktopAppObsolescenceSubscription = desktopAppObsolescenceObservable.Subscribe((status) =>
                {
                    desktopAppObsolescenceStatus = status;
                    Update();
                });
            
            this.Button = updateMarqueeButton;
            LearnMoreButton = learnMoreButton;
            this.SnoozeUpdatesMenuItems = snoozeUpdatesMenuItems;
            snoozeProductUpdates.SettingUpdated += OnSettingUpdated;
            automaticUpdatesSetting.SettingUpdated += OnAutomaticUpdatesSettingUpdated;
            products.Updated += OnProductsUpdated;
            
            // This subscription is kept and Dispose releases it.
            productUpdatedSubscription = messageDispatcher.GetObservable<ProductMessages.ProductUpdated>()
                .Subscribe(_ => Update());

            // Sets the initial state without waiting for any event, with a null status if the
            // observable has not emitted yet.
            Update();
        }

        public void Dispose()
        {
            snoozeProductUpdates.SettingUpdated -= OnSettingUpdated;
            automaticUpdatesSetting.SettingUpdated -= OnAutomaticUpdatesSettingUpdated;
            products.Updated -= OnProductsUpdated;
            productUpdatedSubscription.Dispose();
            desktopAppObsolescenceSubscription.Dispose();
            // The learn-more button is disposed here as well, so this marquee owns it.
            learnMoreButton.Dispose();
        }

        private void OnSettingUpdated(object sender, EventArgs e)
        {
            SetVisibility();
        }

        private void OnAutomaticUpdatesSettingUpdated(object sender, bool enabled)
        {
            SetVisibility();
        }

        private void OnProductsUpdated(object sender, EventArgs e)
        {
            Update();
        }

        private void Update()
        {
            SetVisibility();
            SetText();
            SetSnoozeVisibility();
        }

        private void SetText()
        {
            // Text is picked by priority: 32-bit Windows first, then deprecation, then a finished
            // install of the latest desktop product, then the generic text.
            if (!environment.Is64BitOperatingSystem)
            {
                Text = Properties.Resources.Eol32BitWindowsBanner;
            }
            else if(desktopAppObsolescenceStatus?.IsDeprecated == true)
            {
                // The dated text is used only when the app is obsolete soon and a date is known.
                // Otherwise the undated text is shown.
                Text = !desktopAppObsolescenceStatus.IsObsoleteSoon || desktopAppObsolescenceStatus.ObsoleteDate == null
                    ? Properties.Resources.UpdateSoonToKeepUsingLandara
                    : string.Format(Properties.Resources.UpdateLandaraByX, desktopAppObsolescenceStatus.ObsoleteDate);
            }
            else if(latestDesktopProduct.State == ProductState.InstallComplete)
            {
                Text = string.Format(Properties.Resources.DesktopAppUpdateAvailableFormat, latestDesktopProduct.Name);
            }
            else
            {
                Text = Properties.Resources.UpdatesAreAvailable;
            }
        }

        private void SetVisibility()
        {
            // On 32-bit Windows the marquee and the learn-more button always show, ignoring snooze
            // and every other setting.
            if(!environment.Is64BitOperatingSystem)
            {
                Visibility = Visibility.Visible;
                learnMoreButton.SetVisibility(Visibility.Visible);
                return;
            }

            var showLearnMoreButton = desktopAppObsolescenceStatus?.IsDeprecated == true;
            learnMoreButton.SetVisibility(showLearnMoreButton ? Visibility.Visible : Visibility.Collapsed);
            
            // Imminent obsolescence outranks snoozing, but deprecation alone does not, because the
            // snooze check comes before it.
            if(desktopAppObsolescenceStatus?.IsObsoleteSoon == true)
            {
                Visibility = Visibility.Visible;
            }
            else if(snoozeProductUpdates.AreUpdatesSnoozed)
            {
                Visibility = Visibility.Collapsed;
            }
            else if(showLearnMoreButton)
            {
                Visibility = Visibility.Visible;
            }
            else if(automaticUpdatesSetting.IsAutomaticUpdatesEnabled && !checkForUpdates.WasRun)
            {
                // With automatic updates on and no check run yet, the marquee shows only when the
                // latest desktop product is not installed and some product is out of date. For
                // example, with InstallComplete and an out-of-date product this collapses, but
                // once the check has run the next branch shows it.
                Visibility = latestDesktopProduct.State == ProductState.NotInstalled && outOfDateProducts.Any()
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
            else
            {
                // Otherwise the marquee shows when the latest desktop product has finished
                // installing or any product is out of date.
                Visibility = latestDesktopProduct.State == ProductState.InstallComplete || outOfDateProducts.Any()
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }
        
        private void SetSnoozeVisibility()
        {
            // The snooze menu is removed (set to null) when the app is obsolete soon, when updates
            // install automatically, or on 32-bit Windows. Otherwise the injected menu is
            // restored.
            if(desktopAppObsolescenceStatus?.IsObsoleteSoon == true || automaticUpdatesSetting.IsAutomaticUpdatesEnabled || !environment.Is64BitOperatingSystem)
            {
                this.SnoozeUpdatesMenuItems = null;
            }
            else
            {
                this.SnoozeUpdatesMenuItems = snoozeUpdatesMenuItems;
            }
        }
    }
}
