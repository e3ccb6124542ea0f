/*
 * Backs the product update section of the settings screen. It mirrors state from the self-update
 * service, offers commands to check for updates, install now, or toggle update-on-close, and lists
 * installable versions. Load pulls fresh state and runs again whenever an UpdateCheckComplete
 * message arrives; it also swaps the progress bar when the target product instance changes and
 * rebuilds the version list. User edits change only local values and "touched" flags. SaveAsync
 * writes dirty values back, Cancel clears the flags, and Dispose releases the subscription,
 * progress bar and version items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.UserSettings;
using Zaldaren.Wpf;
using Zaldaren.Wpf.ViewModel;
using Microsoft.VisualStudio.Threading;
using MessagePack;
using Zaldaren;

namespace ElbeLia.Internal
{
    internal sealed class ProductUpdateSectionViewModel : NotifyPropertyChangedSource, IProductUpdateSectionViewModel, ISettingsSectionViewModel
    {
        private readonly IEnterpriseOverrides _enterpriseOverrides;
        private readonly JoinableTaskFactory _joinableTaskFactory;
        private readonly ILegacyFeedbackViewModel _legacyFeedbackViewModel;
        private readonly DelegateFactories.ProductProgressBar _productProgressBarFactory;
        private readonly IProductService _productService;
        private readonly IStorylineAutomaticUpdateOnCloseSetting _storylineAutomaticUpdateOnCloseSetting;
        private readonly ElbeLia.Deployment.IStorylineSelfUpdate _storylineSelfUpdate;
        private readonly IUrlHandler _urlHandler;
        /// <summary>
        /// Local copy of the stored automatic-update-on-close setting. It is compared against the
        /// stored value to decide whether the section is dirty.
        /// </summary>
        private bool _automaticUpdateOnClose;
        /// <summary>
        /// True only while Load assigns AutomaticUpdateOnClose from stored state, so that
        /// assignment is not treated as a user edit.
        /// </summary>
        private bool _initializingAutomaticUpdateOnClose;
        private IReadOnlyList<AvailableVersionItemViewModel> _availableVersions = Array.Empty<AvailableVersionItemViewModel>();
        private IDisposable? _messagesSubscription;
        private bool _isFrozen;
        /// <summary>
        /// Target product from the self-update service, or null if none. Load compares it by
        /// reference to decide when to replace the progress bar.
        /// </summary>
        private IInstallableProduct? _storylineProduct;
        private bool _isUpdateAvailable;
        private IProgressBar? _progressBarContext;
        /// <summary>
        /// Pending update-on-close choice; it is written to the self-update service only by
        /// SaveAsync.
        /// </summary>
        private bool _requestedUpdateOnClose;

        public ProductUpdateSectionViewModel(IEnterpriseOverrides enterpriseOverrides,
                                             Zaldaren.IInProductContent inProductContent,
                                             JoinableTaskFactory joinableTaskFactory,
                                             ILegacyFeedbackViewModel legacyFeedbackViewModel,
                                             DelegateFactories.ProductProgressBar productProgressBarFactory,
                                             IProductService productService,
                                             IStorylineAutomaticUpdateOnCloseSetting storylineAutomaticUpdateOnCloseSetting,
                                             ElbeLia.Deployment.IStorylineSelfUpdate storylineSelfUpdate,
                                             IUrlHandler urlHandler)
        {
            _enterpriseOverrides = enterpriseOverrides;
            _joinableTaskFactory = joinableTaskFactory;
            _legacyFeedbackViewModel = legacyFeedbackViewModel;
            _productProgressBarFactory = productProgressBarFactory;
            _productService = productService;
            _storylineAutomaticUpdateOnCloseSetting = storylineAutomaticUpdateOnCloseSetting;
            _storylineSelfUpdate = storylineSelfUpdate;
            _urlHandler = urlHandler;
            // Both on-close commands go through SetUpdateOnClose, which marks the request as
            // touched.
            this.CancelUpdateOnCloseCommand = new Command(() => this.SetUpdateOnClose(false));
            this.CheckForUpdatesCommand = new NonReentrantAsyncCommand(_joinableTaskFactory, this.CheckForUpdatesAsync);
            this.UpdateNowCommand = new NonReentrantAsyncCommand(_joinableTaskFactory, this.UpdateNowAsync);
            this.UpdateOnCloseCommand = new Command(() => this.SetUpdateOnClose(true));
            this.LearnWhatsNewCommand = new NavigateToInProductContentCommand(InProductContentId.Announcements, inProductContent, urlHandler);
            // Each UpdateCheckComplete message triggers Load, so displayed state refreshes after
            // any completed update check.
            this._messagesSubscription = Messages.ObserveOnCurrent<ElbeLia.Deployment.StorylineDeploymentMessages.UpdateCheckComplete>().Subscribe(_ => this.Load());
        }

        public SettingsGroup Group => SettingsGroup.General;
        public string DisplayName => string.Empty;
        /// <summary>
        /// Dirty when either on-close value has been touched by the user and differs from what is
        /// stored.
        /// </summary>
        public bool IsDirty => this.IsRequestedUpdateOnCloseDirty || this.IsAutomaticUpdateOnCloseDirty;
        public bool RequiresRestart => false;
        public bool HasErrors => false;
        /// <summary>
        /// The null-forgiving operator relies on IsInstalled having already confirmed that the
        /// product and its installed version exist.
        /// </summary>
        public string CurrentStorylineVersionInfo => this.IsInstalled ? string.Format(Resources.Storyline360VersionFormat, this._storylineProduct!.InstalledVersion.ToString()) : string.Empty;
        /// <summary>
        /// Returns an empty string when there is no product or no known latest version.
        /// </summary>
        public string NewStorylineVersionInfo => this._storylineProduct?.LatestAvailableVersion != null ? string.Format(Resources.Storyline360NewVersionFormat, this._storylineProduct!.LatestAvailableVersion!.ToString()) : string.Empty;
        public string OldStorylineVersionInfo => this.IsInstalled ? string.Format(Resources.Storyline360OldVersionFormat, this._storylineProduct!.InstalledVersion!.ToString()) : string.Empty;
        public ICommand CancelUpdateOnCloseCommand { get; }
        public bool AutomaticUpdateOnClose
        {
            get => this._automaticUpdateOnClose;
            set
            {
                // Ignored when enterprise overrides disable automatic updates. SetField returns
                // false for an unchanged value, which also skips everything below.
                if (!this.IsAutomaticUpdateOnCloseAvailable || !this.SetField(ref this._automaticUpdateOnClose, value))
                {
                    return;
                }

                if (!this._initializingAutomaticUpdateOnClose)
                {
                    this.AutomaticUpdateOnCloseTouched = true;
                    // A user toggle also sets the pending update-on-close request to the same
                    // value. For example, switching it on marks both values as touched and may
                    // start preparing an update.
                    this.SetUpdateOnClose(value);
                }

                // IsDirty depends on this value, so listeners are told to re-read it.
                this.NotifyPropertyChanged(nameof(this.IsDirty));
            }
        }
        public ICommand CheckForUpdatesCommand { get; }
        public bool HasAvailableVersions => this.AvailableVersions.Count > 0;
        public bool IsAutomaticUpdateOnCloseAvailable => !this._enterpriseOverrides.AreAutomaticUpdatesDisabled;
        public bool IsFrozen
        {
            get => this._isFrozen;
            private set => this.SetField(ref this._isFrozen, value);
        }
        public bool IsInstalled => this._storylineProduct?.InstalledVersion != null;
        public bool IsUpdateAvailable
        {
            get => this._isUpdateAvailable;
            private set => this.SetField(ref this._isUpdateAvailable, value);
        }
        /// <summary>
        /// Derived from the progress bar's visibility. ProgressBarContext_PropertyChanged raises
        /// change notices for it whenever the bar changes.
        /// </summary>
        public bool IsUpdateInProgress => this.ProgressBarContext?.Visibility == Visibility.Visible;
        public Zaldaren.Wpf.ViewModel.IProgressBar? ProgressBarContext
        {
            get => this._progressBarContext;
            private set => this.SetField(ref this._progressBarContext, value);
        }
        public ICommand LearnWhatsNewCommand { get; }
        public bool RequestedUpdateOnClose
        {
            get => this._requestedUpdateOnClose;
            private set
            {
                if (this.SetField(ref this._requestedUpdateOnClose, value))
                {
                    this.NotifyPropertyChanged(nameof(this.IsDirty));
                }
            }
        }
        public ICommand UpdateNowCommand { get; }
        public ICommand UpdateOnCloseCommand { get; }
        public IReadOnlyList<AvailableVersionItemViewModel> AvailableVersions
        {
            get => this._availableVersions;
            private set
            {
                if (this.SetField(ref this._availableVersions, value))
                {
                    this.NotifyPropertyChanged(nameof(this.HasAvailableVersions));
                }
            }
        }

        private bool IsRequestedUpdateOnCloseDirty
        {
            // The service value is nullable. If it is null, any touched local value counts as
            // different, because a bool never equals null.
            get => this.RequestedUpdateOnCloseTouched && this.RequestedUpdateOnClose != this._storylineSelfUpdate.RequestedUpdateOnClose;
        }

        private bool AutomaticUpdateOnCloseTouched { get; set; }

        /// <summary>
        /// Never dirty while frozen or when overrides disable automatic updates, so SaveAsync skips
        /// writing the setting in those cases.
        /// </summary>
        private bool IsAutomaticUpdateOnCloseDirty =>
            this.IsAutomaticUpdateOnCloseAvailable &&
            !this.IsFrozen &&
            this.AutomaticUpdateOnCloseTouched &&
            this.AutomaticUpdateOnClose != this._storylineAutomaticUpdateOnCloseSetting.IsStorylineAutomaticUpdateOnCloseEnabled;

        private bool RequestedUpdateOnCloseTouched { get; set; }

        public void Dispose()
        {
            this._messagesSubscription?.Dispose();
            this._messagesSubscription = null;

            // The handler is removed before disposal so the old bar can no longer raise change
            // notices here.
            if (this._progressBarContext != null)
            {
                this._progressBarContext.PropertyChanged -= this.ProgressBarContext_PropertyChanged;
                this._progressBarContext.Dispose();
                this.ProgressBarContext = null;
            }

            this.DisposeAvailableVersions();
        }

        /// <summary>
        /// Disposes every item but leaves the list in place; Load assigns a fresh list right after
        /// calling this.
        /// </summary>
        private void DisposeAvailableVersions()
        {
            foreach (var version in this.AvailableVersions)
            {
                version.Dispose();
            }
        }

        public void Load()
        {
            this.IsFrozen = this._storylineSelfUpdate.IsFrozen;
            this.IsUpdateAvailable = this._storylineSelfUpdate.IsUpdateAvailable;

            if (!this.RequestedUpdateOnCloseTouched)
            {
                // An explicit request from the service wins. If the service holds null, the
                // default is the automatic setting, unless the product is frozen. Example: null
                // with the setting enabled gives true when not frozen and false when frozen.
                this.RequestedUpdateOnClose = this._storylineSelfUpdate.RequestedUpdateOnClose ?? !this.IsFrozen && this._storylineAutomaticUpdateOnCloseSetting.IsStorylineAutomaticUpdateOnCloseEnabled;
            }

            if (!this.AutomaticUpdateOnCloseTouched)
            {
                // This flag brackets the assignment so the setter neither marks the value as
                // touched nor calls SetUpdateOnClose.
                this._initializingAutomaticUpdateOnClose = true;
                this.AutomaticUpdateOnClose = !this.IsFrozen && this._storylineAutomaticUpdateOnCloseSetting.IsStorylineAutomaticUpdateOnCloseEnabled;
                this._initializingAutomaticUpdateOnClose = false;
                // Raised here because the setter returns without notifying when the value is
                // unchanged or unavailable.
                this.NotifyPropertyChanged(nameof(this.IsDirty));
            }

            var targetProduct = this._storylineSelfUpdate.GetTargetProduct();

            // The comparison is by reference, so any new product instance gets a fresh progress
            // bar.
            if (!ReferenceEquals(this._storylineProduct, targetProduct))
            {
                this._storylineProduct = targetProduct;

                if (this._progressBarContext != null)
                {
                    this._progressBarContext.PropertyChanged -= this.ProgressBarContext_PropertyChanged;
                    this._progressBarContext.Dispose();
                    this.ProgressBarContext = null;
                }

                if (this._storylineProduct != null)
                {
                    // Assigned through the property to raise its change notice. The handler is
                    // then attached to the same object through the field.
                    this.ProgressBarContext = this._productProgressBarFactory(this._storylineProduct);
                    this._progressBarContext.PropertyChanged += this.ProgressBarContext_PropertyChanged;
                }

                this.NotifyPropertyChanged(nameof(this.IsUpdateInProgress));
            }

            // Old items are disposed before the new list is built. BuildVersions hands each item
            // the current progress bar, so it must run after the swap above.
            this.DisposeAvailableVersions();
            this.AvailableVersions = this.BuildVersions();
            // These are computed properties with no setters of their own, so they are announced
            // explicitly after every load.
            this.NotifyPropertiesChanged(nameof(this.CurrentStorylineVersionInfo), nameof(IsAutomaticUpdateOnCloseAvailable), nameof(this.IsInstalled), nameof(this.NewStorylineVersionInfo), nameof(this.OldStorylineVersionInfo));
        }

        private void ProgressBarContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged(nameof(this.IsUpdateInProgress));
        }

        public bool Validate() => true;

        /// <summary>
        /// The automatic setting is written first. If the setting does not keep the assigned value,
        /// the method returns false without saving the request, and the touched flags stay set.
        /// </summary>
        public Task<bool> SaveAsync()
        {
            if (this.IsAutomaticUpdateOnCloseDirty)
            {
                this._storylineAutomaticUpdateOnCloseSetting.IsStorylineAutomaticUpdateOnCloseEnabled = this.AutomaticUpdateOnClose;

                // Re-reading after the assignment detects a setting that did not accept the new
                // value.
                if (this._storylineAutomaticUpdateOnCloseSetting.IsStorylineAutomaticUpdateOnCloseEnabled != this.AutomaticUpdateOnClose)
                {
                    return Task.FromResult(false);
                }
            }

            if (this.IsRequestedUpdateOnCloseDirty)
            {
                this._storylineSelfUpdate.RequestedUpdateOnClose = this.RequestedUpdateOnClose;
            }

            // Clearing the flags lets the next Load replace local values with the stored ones.
            this.AutomaticUpdateOnCloseTouched = false;
            this.RequestedUpdateOnCloseTouched = false;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Only the flags are cleared here; local values remain until Load next runs.
        /// </summary>
        public void Cancel()
        {
            this.AutomaticUpdateOnCloseTouched = false;
            this.RequestedUpdateOnCloseTouched = false;
        }

        private Task CheckForUpdatesAsync() => this._storylineSelfUpdate.CheckForUpdatesAsync();

        /// <summary>
        /// Installs the current target product, which Load must already have set.
        /// </summary>
        private Task UpdateNowAsync() => this._storylineProduct!.InstallAsync();

        private void SetUpdateOnClose(bool updateOnClose)
        {
            this.RequestedUpdateOnCloseTouched = true;
            this.RequestedUpdateOnClose = updateOnClose;

            // Preparation starts only when the request is turned on while an update is known to be
            // available. It runs on the thread pool and its task is discarded, so failures are not
            // reported here.
            if (this.RequestedUpdateOnClose && this.IsUpdateAvailable)
            {
                Zaldaren.JoinableTaskExtensions.Forget(System.Threading.Tasks.Task.Run(() => this._storylineSelfUpdate.PrepareForUpdateOnCloseAsync(this._storylineProduct!)));
            }
        }

        private IReadOnlyList<AvailableVersionItemViewModel> BuildVersions()
        {
            // Returns an empty list when overrides disable updates, or when the product is missing
            // or not on the stable channel; a null product compares unequal to Stable.
            if (this._enterpriseOverrides.AreUpdatesDisabled || this._storylineProduct?.Channel != ProductChannel.Stable)
            {
                return Array.Empty<AvailableVersionItemViewModel>();
            }

            var versions = new List<AvailableVersionItemViewModel>();
            // Versions are ordered newest first. Each item shares the product, the current
            // progress bar and the injected services.
            versions.AddRange(this._storylineProduct!.AllVersions().OrderByDescending(release => release.Version).Select(release => new AvailableVersionItemViewModel(this._storylineProduct, release, this._progressBarContext!, this._legacyFeedbackViewModel, this._productService, this._urlHandler, this._joinableTaskFactory)));
            return versions.AsReadOnly();
        }
    }
}
