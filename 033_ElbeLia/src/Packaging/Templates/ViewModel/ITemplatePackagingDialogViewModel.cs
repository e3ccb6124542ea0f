/*
 * View model for template packaging. It exposes input paths for both aspect ratios, an output
 * directory, a title validation toggle, progress, busy state, and process and thumbnail commands.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace ElbeLia.Packaging.Templates.ViewModel;

public interface ITemplatePackagingDialogViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// Information and Error report their message text as a string event argument.
    /// </summary>
    event EventHandler<string> Information;
    event EventHandler<string> Error;

    string FourByThreePath { get; set; }
    string SixteenByNinePath { get; set; }
    string OutputDirectoryPath { get; set; }
    bool IsSlideTitleValidationEnabled { get; set; }
    double ProgressValue { get; set; }
    bool IsBusy { get; set; }
    ICommand ProcessCommand { get; }
    ICommand ThumbnailCommand { get; }
}
