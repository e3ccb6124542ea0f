using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.ErrorReporting;

/// <summary>
/// The error report window: tells the user that something went wrong, takes what they were doing
/// into the report's details, and exports the report and opens it on request.
/// </summary>
internal sealed class ErrorReportDialog : MetroDialog, IErrorReportDialog
{
    private readonly MetroLabel headingLabel = new() { AutoSize = false, Location = new Point(24, 24), Size = new Size(452, 40) };
    private readonly MetroLabel detailsLabel = new() { AutoSize = true, Location = new Point(24, 72) };
    private readonly MetroTextBox detailsTextBox = new() { Multiline = true, Location = new Point(24, 96), Size = new Size(452, 100) };
    private readonly LinkLabel exportLink = new() { AutoSize = true, Location = new Point(24, 208) };

    public ErrorReportDialog()
    {
        string productName = AssemblyEx.GetEntryAssemblyProductName();
        Text = string.Format(Properties.Resources.ProductErrorReportFormat, productName);
        headingLabel.Text = string.Format(Properties.Resources.SomethingWentWrongX, productName);
        detailsLabel.Text = Properties.Resources.WhatWereYouDoing;
        exportLink.Text = Properties.Resources.ErrorReport;
        exportLink.LinkClicked += (_, _) =>
        {
            UpdateDetails();
            ErrorReportExporter.ExportAndOpen(ErrorReport);
        };
        cancelButton.Visible = false;
        ClientSize = new Size(500, 236 + BottomPanelHeight);
        Controls.AddRange(new Control[] { headingLabel, detailsLabel, detailsTextBox, exportLink });
    }

    public IErrorReport ErrorReport { get; set; }

    public IErrorReportExporter ErrorReportExporter { get; set; }

    /// <summary>Shows the window; what the user typed goes into the report's details when it closes.</summary>
    Task<bool> IErrorReportDialog.ShowAsync()
    {
        bool accepted = ShowDialog(MessageBoxEx.Owner) == DialogResult.OK;
        UpdateDetails();
        return Task.FromResult(accepted);
    }

    private void UpdateDetails() => ErrorReport.Details = detailsTextBox.Text;
}
