/*
 * Disposable dialog shown over an owner window without the caller awaiting its completion.
 */
using Zaldaren.Windows.Forms;

namespace ElbeLia.TeamSlides;

using System;
using System.Windows.Forms;

internal interface ITeamSlidesPublishDialog : IDisposable
{
    void ShowDialogAsyncAndForget(IWin32Window owner);
}
