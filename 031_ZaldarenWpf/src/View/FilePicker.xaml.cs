/*
 * A user control that puts a chosen file or folder path into its bindable Value. Clicking Open
 * shows an OpenFileDialog filtered by Filter when IsFilePicker is set. Otherwise it shows a folder
 * browser that starts at Value, or at the Personal folder, and is owned by the control's top
 * window. A cancelled dialog leaves Value unchanged.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Wpf.View
{
    public sealed partial class FilePicker : UserControl
    {
        /// <summary>
        /// These are registered without metadata, so the defaults are null, false and null. Because
        /// IsFilePicker defaults to false, the control starts in folder mode.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(FilePicker));

        public static readonly DependencyProperty IsFilePickerProperty =
            DependencyProperty.Register("IsFilePicker", typeof(bool), typeof(FilePicker));

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(FilePicker));

        /// <summary>
        /// This is a plain CLR setter with no getter. It only writes to the label, so it cannot be
        /// read back or be a binding target.
        /// </summary>
        public string Label
        {
            set => LabelView.Content = value;
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Else a file picker is a folder picker
        /// </summary>
        public bool IsFilePicker
        {
            get => (bool)GetValue(IsFilePickerProperty);
            set => SetValue(IsFilePickerProperty, value);
        }

        public string Filter
        {
            get => (string)GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }

        public FilePicker()
        {
            InitializeComponent();
        }

        void Open_Click(object sender, RoutedEventArgs e)
        {
            if(IsFilePicker)
            {
                OpenFileDialog diag = new OpenFileDialog { Filter = Filter };
                // A null dialog result is treated like a cancel.
                bool ok = diag.ShowDialog() ?? false;
                if(!ok)
                    return;
                Value = diag.FileName;
            }
            else
            {
                // For an empty Value or one naming a folder that does not exist, browsing starts
                // in the Personal folder.
                string path = string.IsNullOrEmpty(Value) || !System.IO.Directory.Exists(Value)
                    ? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                    : Value;

                // path is passed by reference and holds the chosen folder only when the call
                // returns true.
                bool result = FolderSelectDialog.BrowseForFolder(new Win32Window(new System.Windows.Interop.WindowInteropHelper(GetTopParent())), ref path);

                if(result)
                    Value = path;
            }
        }

        /// <summary>
        /// Walks up the logical parents and returns the first Window, or null when no ancestor is a
        /// Window.
        /// </summary>
        System.Windows.Window GetTopParent()
        {
            DependencyObject tmp = this;
            do
            {
                tmp = LogicalTreeHelper.GetParent(tmp);
            } while(tmp != null && tmp is not System.Windows.Window);
            return tmp as System.Windows.Window;
        }

        /// <summary>
        /// Adapts the WPF window handle to the Windows Forms owner interface. Handle is read from
        /// the helper each time it is requested.
        /// </summary>
        private sealed class Win32Window : System.Windows.Forms.IWin32Window
        {
            private readonly System.Windows.Interop.WindowInteropHelper windowInteropHelper;

            public IntPtr Handle => windowInteropHelper.Handle;
            public Win32Window(System.Windows.Interop.WindowInteropHelper windowInteropHelper)
            {
                this.windowInteropHelper = windowInteropHelper;
            }
        }
    }
}
