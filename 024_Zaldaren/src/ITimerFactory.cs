/*
 * Creates an ITimer around either a synchronous Action or an asynchronous Func<Task>.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren
{
    public interface ITimerFactory
    {
        ITimer Create(Action action);

        ITimer Create(Func<Task> action);
    }
}
