using System;
using System.Windows.Forms;

namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The members of a Windows Forms control that its users call, so that code can take a control
/// or a wrapper of one.
/// </summary>
public interface IControl
{
    string Name { get; }

    string AccessibleName { get; }

    bool Enabled { get; set; }

    bool Focus();

    void BringToFront();

    void SendToBack();

    /// <summary>
    /// True when the caller is on another thread than the control's, so calls must go through Invoke.
    /// </summary>
    bool InvokeRequired { get; }

    object Invoke(Delegate method);

    IAsyncResult BeginInvoke(Delegate method);

    Form FindForm();
}
