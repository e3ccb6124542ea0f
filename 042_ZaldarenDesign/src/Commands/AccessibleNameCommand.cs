/*
 * Shows the accessible name of the control under the mouse pointer while the command is toggled
 * on. Executing the command registers it as an application-wide message filter, or unregisters it.
 * While it is registered, PreFilterMessage records a description of the control under the pointer
 * on each mouse move and calls Refresh, so the displayed Text follows the pointer.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class AccessibleNameCommand : 
BaseCommand,
    IMessageFilter
{
    #region Fields

    /// <summary>
    /// True while this instance is registered with Application as a message filter. OnExecute, Text
    /// and Dispose all read it to decide what to do.
    /// </summary>
    private bool filteringMessages;
    private string? currentText;

    #endregion

    #region Construction

    private AccessibleNameCommand()
    {
        Events = ProjectEvent.None;
    }

    #endregion

    #region Properties

    public override string Text
    {
        get
        {
            // When filtering is off, Text is empty instead of showing the last recorded
            // description.
            if (!filteringMessages)
                return string.Empty;

            return currentText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    #endregion

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        // Each add or remove is tied to the current flag value, and the flag is flipped right
        // after, so registration and flag stay in step.
        if (filteringMessages)
            Application.RemoveMessageFilter(this);
        else Application.AddMessageFilter(this);

        filteringMessages = !filteringMessages;

        Checked = filteringMessages;
    }

    protected override void OnUpdate()
    {
        Enabled = false;
        Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // A filter that is still registered is removed on dispose, so Application stops routing
        // messages to a disposed command.
        if (disposing && filteringMessages)
            Application.RemoveMessageFilter(this);
    }

    #endregion

    #region IMessageFilter Members

    public bool PreFilterMessage(ref Message m)
    {
        // 0x200 is the Win32 WM_MOUSEMOVE message. Other messages leave currentText unchanged.
        if (m.Msg == 0x200)
        {
            var control = Control.FromChildHandle(m.HWnd);
            if (control is null)
                currentText = "No control";
            else currentText = string.IsNullOrEmpty(control.AccessibleName)
                        ? "No accessible name"
                        : control.AccessibleName;
        }

        Refresh();

        // Returning false lets every message go on to its target, so the filter only observes.
        return false;
    }

    #endregion
}
