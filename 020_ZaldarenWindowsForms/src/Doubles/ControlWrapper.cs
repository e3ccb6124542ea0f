using System;
using System.Windows.Forms;

namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// A Windows Forms control behind <see cref="IControl"/>.
/// </summary>
public sealed class ControlWrapper : IControl
{
    public ControlWrapper(Control control)
    {
        WrappedControl = control ?? throw new ArgumentNullException(nameof(control));
    }

    public Control WrappedControl { get; }

    public string Name => WrappedControl.Name;

    public string AccessibleName => WrappedControl.AccessibleName;

    public bool Enabled
    {
        get => WrappedControl.Enabled;
        set => WrappedControl.Enabled = value;
    }

    public bool Focus() => WrappedControl.Focus();

    public void BringToFront() => WrappedControl.BringToFront();

    public void SendToBack() => WrappedControl.SendToBack();

    public bool InvokeRequired => WrappedControl.InvokeRequired;

    public object Invoke(Delegate method) => WrappedControl.Invoke(method);

    public IAsyncResult BeginInvoke(Delegate method) => WrappedControl.BeginInvoke(method);

    public Form FindForm() => WrappedControl.FindForm();
}
