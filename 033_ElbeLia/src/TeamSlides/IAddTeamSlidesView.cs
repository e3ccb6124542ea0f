/*
 * Disposable view that shows the add team slides dialog modally over an owner window and returns
 * its DialogResult.
 */
using System.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;

namespace ElbeLia.TeamSlides;

using System;

internal interface IAddTeamSlidesView : IDisposable
{
    DialogResult ShowDialog(IWin32Window owner, IAddTeamSlidesViewModel viewModel);
}
