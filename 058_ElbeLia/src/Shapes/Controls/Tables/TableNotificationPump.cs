using System;
using Zaldaren.Design.Commands;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Tells the program that the table's cell selection changed, so the commands that act on cells
/// update. While a Suspend token is alive the pumps are held and sent once when the last token is
/// disposed.
/// </summary>
internal sealed class TableNotificationPump : ITableNotificationPump
{
    private int suspendCount;
    private bool pending;
    private bool canceled;

    public void Pump()
    {
        if (canceled)
            return;
        if (suspendCount > 0)
        {
            pending = true;
            return;
        }
        pending = false;
        Command.NotifyShapeSelectionChanged();
    }

    public IDisposable Suspend()
    {
        suspendCount++;
        return new SuspendToken(this);
    }

    public void CancelSubscriptions()
    {
        canceled = true;
        pending = false;
    }

    public void Dispose()
    {
        CancelSubscriptions();
    }

    private void Resume()
    {
        if (--suspendCount == 0 && pending)
            Pump();
    }

    private sealed class SuspendToken(TableNotificationPump pump) : IDisposable
    {
        private TableNotificationPump? owner = pump;

        public void Dispose()
        {
            owner?.Resume();
            owner = null;
        }
    }
}
