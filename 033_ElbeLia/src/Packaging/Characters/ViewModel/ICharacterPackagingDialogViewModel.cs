/*
 * View model for the character packaging dialog. It exposes busy, status and progress state,
 * directories, create and decrypt commands, the current tab, a decryption log and a start flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Input;

namespace ElbeLia.Packaging.Characters.ViewModel;

internal interface ICharacterPackagingDialogViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// Warning and Error carry the message text as a string event argument.
    /// </summary>
    event EventHandler<string> Warning;
    event EventHandler<string> Error;

    bool IsBusy { get; }
    string StatusText { get; }
    int ProgressValue { get; }
    IDirectories Directories { get; }
    ICommand CreateCharacterPackCommand { get; }
    ICommand DecryptCommand { get; }
    CharacterPackagingTab CurrentTab { get; set; }
    string DecryptionLogMessages { get; }
    bool CanStartPackaging { get; }

    void SetWindowOwner(IWin32Window owner);
}
