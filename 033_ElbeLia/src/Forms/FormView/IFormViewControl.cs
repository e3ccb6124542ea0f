/*
 * Declares the form view control steps: load, initial focus, unbind, and commit.
 */
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView;

internal interface IFormViewControl
{
    void LoadData();

    void DoInitialFocus();

    void UnBind();

    void Commit();
}
