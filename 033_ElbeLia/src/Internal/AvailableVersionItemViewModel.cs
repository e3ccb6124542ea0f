/*
 * Presents one release of an installable product in a version list: its formatted release date,
 * version text, whether it is the installed version, and commands to open its release notes and
 * install it. Installing may first ask for feedback in a dialog. It then marks this item as
 * installing while the product installs the release version. A shared progress bar's visibility
 * drives IsUpdateInProgress, and every property change on that bar re-raises both progress
 * properties. Dispose detaches that handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment.View;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Wpf;
using Zaldaren.Wpf.ViewModel;
using Microsoft.VisualStudio.Threading;
using Zaldaren;

namespace ElbeLia.Internal;

internal sealed class AvailableVersionItemViewModel : global::NotifyPropertyChangedSource, IDisposable
{
    private bool _isInstalling;

    private readonly IInstallableProduct _product;
    private readonly Zaldaren.ThreeSixty.Model.IProductRelease _productRelease;
    private readonly ILegacyFeedbackViewModel _legacyFeedbackViewModel;
    private readonly IProductService _productService;

    public string ReleaseDate { get; }
    public string VersionText { get; }
    public bool IsInstalled { get; }
    public ICommand OpenReleaseNotesCommand { get; }
    public ICommand InstallCommand { get; }
    public IProgressBar ProgressBarContext { get; }

    public bool IsItemUpdateInProgress
    {
        // True only for the item whose own install is running, while the shared progress bar is
        // visible and the product reports no installed version.
        get { return IsUpdateInProgress && _isInstalling && _product.InstalledVersion == null; }
    }

    public bool IsUpdateInProgress
    {
        // A null progress bar context makes this false rather than throwing.
        get { return ProgressBarContext?.Visibility == Visibility.Visible; }
    }

    public AvailableVersionItemViewModel(
        IInstallableProduct product,
        Zaldaren.ThreeSixty.Model.IProductRelease productRelease,
        IProgressBar progressBarContext,
        ILegacyFeedbackViewModel legacyFeedbackViewModel,
        IProductService productService,
        IUrlHandler urlHandler,
        JoinableTaskFactory joinableTaskFactory)
    {
        _product = product;
        _productRelease = productRelease;
        _legacyFeedbackViewModel = legacyFeedbackViewModel;
        _productService = productService;
        ProgressBarContext = progressBarContext;
        // Removed in Dispose; until then the progress bar holds a reference to this item through
        // the handler.
        ProgressBarContext.PropertyChanged += ProgressBarContext_PropertyChanged;

        ReleaseDate = _productRelease.PublishedAt.ToString(Zaldaren.ThreeSixty.Design.Properties.Resources.ReleaseDateFormat);
        VersionText = _productRelease.Version.ToString();
        // Fixed at construction, so it does not change after an install of this release finishes.
        IsInstalled = product.InstalledVersion == _productRelease.Version;
        OpenReleaseNotesCommand = new NavigateToUrlCommand(urlHandler, _productRelease.ReleaseNotesUri);
        InstallCommand = new NonReentrantAsyncCommand(joinableTaskFactory, InstallAsync);
    }

    public void Dispose()
    {
        ProgressBarContext.PropertyChanged -= ProgressBarContext_PropertyChanged;
    }

    private async Task InstallAsync(object parameter)
    {
        if (_productService.ShouldGetLegacyFeedback(_product, _productRelease))
        {
            // The command parameter becomes the dialog owner only when it is a WPF Window. Any
            // result other than true, including null, cancels the install.
            var result = LegacyFeedbackDialog.ShowDialog(_legacyFeedbackViewModel, parameter as System.Windows.Window);
            if (result != true) return;
        }
        try
        {
            // Set before awaiting and cleared in finally, so IsItemUpdateInProgress drops back
            // even when the install throws.
            _isInstalling = true;
            NotifyPropertyChanged(nameof(IsItemUpdateInProgress));
            // ConfigureAwait(true) resumes on the captured context, so the notification in finally
            // runs there.
            await _product.InstallAsync(_productRelease.Version).ConfigureAwait(true);
        }
        finally
        {
            _isInstalling = false;
            NotifyPropertyChanged(nameof(IsItemUpdateInProgress));
        }
    }

    /// <summary>
    /// Reacts to any property change on the progress bar, not only Visibility.
    /// </summary>
    private void ProgressBarContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        NotifyPropertiesChanged(nameof(IsItemUpdateInProgress), nameof(IsUpdateInProgress));
    }
}
