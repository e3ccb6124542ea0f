using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// The details window of an upload toast: the files of one upload batch, each with its progress, under the
    /// batch's summary. Made when the toast's details are first shown.
    /// </summary>
    internal sealed class MediaUploadDetails : Window, IToastNotificationDetailsWindow
    {
        public MediaUploadDetails(MediaUploadProgressViewModel progressViewModel)
        {
            DataContext = progressViewModel;
            SetBinding(TitleProperty, new Binding(nameof(MediaUploadProgressViewModel.SummaryStatusText)));
            Width = 480;
            Height = 360;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            Content = new ListBox
            {
                ItemsSource = progressViewModel.UploadsView,
                DisplayMemberPath = nameof(IMediumUploadProgress.FilePath),
            };
            Closed += (_, _) => IsDisposed = true;
        }

        /// <summary>True once the window has closed; a closed window can't be shown again.</summary>
        public bool IsDisposed { get; private set; }
    }
}
