/*
 * Exposes one event for subscribers, named for out-of-memory exceptions.
 */
using System;

namespace Zaldaren
{
    public interface IOutOfMemoryExceptionNotificationProvider
    {
        event EventHandler OnOutOfMemoryException;
    }
}
