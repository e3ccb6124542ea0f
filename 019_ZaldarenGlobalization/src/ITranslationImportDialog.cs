/*
 * A disposable import dialog that exposes the chosen file name and translation type; ShowDialog's
 * project title and parent window are both optional.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Globalization
{
    public interface ITranslationImportDialog : IDisposable
    {
        string FileName { get; }
        TranslationType ChosenTranslationType { get; }
        DialogResult ShowDialog(string projectTitle = null, IWin32Window parentWindow = null);
    }
}
