#nullable enable

using System;
using System.Threading.Tasks;
using System.Windows.Interop;
using Autofac;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.AI.Utils;
using ElbeLia.Ai.Images.ViewModel;

namespace ElbeLia.Ai.Images.View;

/// <summary>
/// The AI image dialog: generates images from a description and hands back the picked ones.
/// </summary>
internal partial class AiImageDialog : Zaldaren.Wpf.View.DialogWindow
{
    public AiImageDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Opens the dialog to replace the picture of <paramref name="existingAsset"/> (or insert one),
    /// prefilled with what that picture was generated from or its alt text.
    /// </summary>
    public static Task<AiImageResults> ShowDialogAsync(IntPtr owner, bool isReplace, bool multiSelect, Zaldaren.Design.IAsset? existingAsset) =>
        ShowDialogAsync(owner, isReplace, multiSelect, ContainerFactoryBase.Container.Resolve<IAiImagePrefillHelper>().GetPrefillDataFromAsset(existingAsset));

    /// <summary>
    /// Opens the dialog over <paramref name="owner"/> and returns the images picked in it, which the
    /// caller owns and disposes; empty when the dialog is left without a pick or there is no
    /// connection to the service.
    /// </summary>
    /// <param name="isReplace">The pick replaces a picture: one image, the button says Replace.</param>
    /// <param name="multiSelect">More than one image may be picked.</param>
    /// <param name="data">A description, style and format to open with.</param>
    /// <param name="triggeredFrom">Where the dialog was opened from.</param>
    /// <param name="generateOnLaunch">Generate from <paramref name="data"/> as soon as the dialog opens.</param>
    /// <param name="session">A generation started elsewhere whose images the dialog shows.</param>
    public static async Task<AiImageResults> ShowDialogAsync(IntPtr owner, bool isReplace = false, bool multiSelect = false,
        AiImageGenerationData? data = null, string? triggeredFrom = null, bool generateOnLaunch = false, AiImageGenerationSession? session = null)
    {
        var container = ContainerFactoryBase.Container;
        if (!await container.Resolve<IAiConnectionHelper>().EnsureInternetConnectionAsync(checkImgGen: true).ConfigureAwait(true))
        {
            return AiImageResults.Empty;
        }

        using var viewModel = new AiImageDialogViewModel(container.Resolve<IAiConnect>(), container.Resolve<AiConnectImagesHelper>(),
            ProjectProvider.Current?.Guid.ToString() ?? string.Empty, isReplace, multiSelect, data, generateOnLaunch, session);
        var dialog = new AiImageDialog { DataContext = viewModel };
        new WindowInteropHelper(dialog).Owner = owner;
        viewModel.CloseRequested += (_, insert) => dialog.RequestClose(insert);
        dialog.Loaded += (_, _) => viewModel.StartAsync().Forget();

        return dialog.ShowDialog() == true ? viewModel.GetResults() : AiImageResults.Empty;
    }
}
