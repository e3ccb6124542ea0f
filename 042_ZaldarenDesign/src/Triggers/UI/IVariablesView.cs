/*
 * Disposable view that opens the variable editor and a reference picker, which returns the chosen
 * variable Guid through an out parameter.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Triggers.UI;

public interface IVariablesView : IDisposable
{
    void ShowEditVariablesDialog();

    DialogResult ShowAddReferenceDialog(
        IWin32Window parent,
        string title,
        IVariable selectedVariable,
        out Guid userSelectedVariableGuid);
}
