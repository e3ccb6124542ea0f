/*
 * Internal error report dialog contract: icons, title and heading to read, write-only details, and
 * commands to update details and to export and open.
 */
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zaldaren.Wpf;

internal interface IErrorReportDialog
{
    ImageSource ApplicationIcon { get; }

    BitmapSource ApplicationIcon256 { get; }

    string Title { get; }

    string Heading { get; }

    string Details { set; }

    ICommand UpdateDetails { get; }

    ICommand ExportAndOpen { get; }
}
