using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Design.Commands;
using ElbeLia.Ai.ThreeDObjects.ViewModel;

namespace ElbeLia.Ai.ThreeDObjects.View;

/// <summary>
/// The dialog that generates a 3D object from a description or from pictures and inserts it on
/// the current slide.
/// </summary>
internal partial class AiThreeDObjectDialog : Zaldaren.Wpf.View.DialogWindow
{
    private readonly AiThreeDObjectViewModel viewModel;

    private AiThreeDObjectDialog(AiThreeDObjectViewModel viewModel)
    {
        this.viewModel = viewModel;
        InitializeComponent();
        DataContext = viewModel;
        viewModel.RequestClose += (_, _) => Close();
        // The model is shown as soon as it is made; the view has no 3D viewer of its own, so the
        // preview counts as loaded then.
        viewModel.PreviewModel += (_, _) => viewModel.PreviewLoaded = true;
        viewModel.InsertModel += (_, asset) => InsertModel(asset);
    }

    /// <summary>
    /// Shows the dialog over <paramref name="owner"/> until it is closed.
    /// </summary>
    public static Task ShowDialogAsync(IntPtr owner)
    {
        using var viewModel = new AiThreeDObjectViewModel();
        var dialog = new AiThreeDObjectDialog(viewModel);
        dialog.ShowCenteredDialog(owner);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Puts the generated object on the current slide as one undo step, the way an imported 3D
    /// object is inserted.
    /// </summary>
    private static void InsertModel(IThreeDObjectAsset asset)
    {
        if (asset is null || ProjectProvider.CurrentSlideBase is not { } slide)
        {
            return;
        }

        using var undoGroup = BaseCommand.UndoManager.BeginUndoGrouping(Properties.Resources.RibbonThreeDObjectTransactionName);
        undoGroup.Add(slide);
        ShapeFactory.CreateShape<IThreeDObjectShape>(shape =>
            ((ThreeDObject)shape).Initialize(slide: slide, asset: asset, customName: asset.DisplayName, aiGenerated: true, browser: null));
    }

    private void OnDragOver(object sender, DragEventArgs e) => viewModel.OnDragOver(sender, e);

    private void OnDrop(object sender, DragEventArgs e) => viewModel.OnDrop(sender, e);

    private void OnImportClicked(object sender, MouseButtonEventArgs e) => viewModel.ImportFromFileBrowser();
}
