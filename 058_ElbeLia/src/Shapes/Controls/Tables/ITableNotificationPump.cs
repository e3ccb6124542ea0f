/*
 * Pumps table notifications, can cancel subscriptions, and returns a disposable from Suspend.
 */
using System;
namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableNotificationPump : IDisposable
{
    void CancelSubscriptions();
    void Pump();
    IDisposable Suspend();
}
