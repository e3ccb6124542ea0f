/*
 * A disposable export options window with a file name and events for picking a new file and for
 * closing; closing can be cancelled through FormClosingEventArgs.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Globalization.Internal
{
    internal interface ITranslationExportOptionsView : IDisposable
    {
        event EventHandler SelectNewFileRequested;
        event EventHandler<FormClosingEventArgs> CloseRequested;
        string FileName { get; }
        void Set(string defaultFileName);
        DialogResult ShowDialog(IWin32Window parentWindow);
    }
}
