/*
 * Code-behind for the WPF bulk caption export dialog. The static ShowDialog creates the dialog
 * over its view model, makes a Windows Forms parent its owner when one is given, and returns the
 * chosen format, output structure and destination path only when the dialog closes with a true
 * result. While the dialog is open, the view model's OutputOptionsUpdated event makes it refresh
 * its status text and raise a live-region event for screen readers.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Zaldaren.Design.ClosedCaptions.Export;

/// <summary>
/// Interaction logic for BulkExportClosedCaptionsDialog.xaml
/// </summary>
internal partial class BulkExportClosedCaptionsDialog
{
    private readonly BulkExportClosedCaptionsDialogViewModel viewModel;

    public BulkExportClosedCaptionsDialog(IProject project, string initialDirectory)
    {
        InitializeComponent();

        viewModel = new BulkExportClosedCaptionsDialogViewModel(project, initialDirectory);
        viewModel.OutputOptionsUpdated += AnnounceOutputOptionsUpdated;
        DataContext = viewModel;
    }

    protected override void OnClosed(EventArgs e)
    {
        // Unsubscribes on close so the view model's event no longer references the closed dialog.
        viewModel.OutputOptionsUpdated -= AnnounceOutputOptionsUpdated;
        base.OnClosed(e);
    }

    private void AnnounceOutputOptionsUpdated(object? sender, EventArgs e)
    {
        // The binding is refreshed first so the automation event reports the new announcement
        // text.
        outputOptionsStatusTextBlock.GetBindingExpression(System.Windows.Controls.TextBlock.TextProperty)?.UpdateTarget();

        System.Windows.Automation.Peers.AutomationPeer? automationPeer =
            System.Windows.Automation.Peers.UIElementAutomationPeer.FromElement(outputOptionsStatusTextBlock) ??
            System.Windows.Automation.Peers.UIElementAutomationPeer.CreatePeerForElement(outputOptionsStatusTextBlock);

        automationPeer?.RaiseAutomationEvent(System.Windows.Automation.Peers.AutomationEvents.LiveRegionChanged);
    }

    public static bool ShowDialog(System.Windows.Forms.IWin32Window? parentWindow, IProject project, string initialDirectory,
        out ClosedCaptionsBulkExportFormat format,
        out ClosedCaptionsBulkExportOutputStructure outputStructure,
        out string destinationPath)
    {
        var dialog = new BulkExportClosedCaptionsDialog(project, initialDirectory);

        if (parentWindow is not null)
        {
            // The interop owner handle ties the WPF window to a Windows Forms parent.
            new WindowInteropHelper(dialog).Owner = parentWindow.Handle;
        }

        var result = dialog.ShowDialog() is true;

        // On cancel the out values are fixed defaults, not the user's choices.
        if (!result)
        {
            format = ClosedCaptionsBulkExportFormat.WebVtt;
            outputStructure = ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip;
            destinationPath = string.Empty;

            return false;
        }

        format = dialog.viewModel.SelectedFormat;
        outputStructure = dialog.viewModel.SelectedOutputStructure;
        // Treated as non-null because the view model sets a true result only after it has
        // confirmed the destination is not blank.
        destinationPath = dialog.viewModel.DestinationPath!;

        return true;
    }
}
