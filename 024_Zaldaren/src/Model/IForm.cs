/*
 * A disposable form shown modally over an owner window, returning a DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Model;

public interface IForm : IDisposable
{
    DialogResult ShowDialog(IWin32Window owner);
}
